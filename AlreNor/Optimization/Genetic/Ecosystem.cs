using System;
using System.Collections.Generic;
using System.Linq;

using AlreNor.Extensions;

namespace AlreNor.Optimization.Genetic
{
    /// <summary>
    /// An ecosystem provides a way to populate and evolve a biome of organisms.
    /// </summary>
    public class Ecosystem
    {
        /// <summary>
        /// By default, there are no parameters initialized in the constructor.
        /// </summary>
        public Ecosystem()
        {
        }

        /// <summary>
        /// Given a population size, creates a new list of organisms by birthing children. Children
        /// are birthed using parameters specific to the subclasses of Organism. Each organism
        /// may decide internally whether to use the state parameter.
        /// </summary>
        public List<Organism> Populate(int population, Organism eve, object state = null)
        {
            // A population of 0 returns an empty list, and a negative one throws from the List
            // constructor.
            List<Organism> organisms = new List<Organism>(population);

            for (int i = 0; i < population; i++)
            {
                Organism child = eve.BirthRandom(state);
                organisms.Add(child);
            }

            return organisms;
        }

        /// <summary>
        /// Given an initial population, provides a method for survival of the most fit. 
        /// Organisms are compared to one another using the comparer. Following Darwin, each
        /// organism generation has a shot at survival. Survivors are determined based on a
        /// survival rate. Organisms should decide internally whether to use the state parameter.
        /// An optional optimization callback can be specified to monitor the progress of evolution.
        /// </summary>
        public Organism Evolve(List<Organism> organisms, FitnessComparer comparer, int maxGeneration, double survivalRate, double exceptionRate = 0.0d, int convergences = 0, object state = null, OptimizationCallback fn = null)
        {
            if (organisms == null || organisms.Count == 0)
            {
                // Returns null for a null or empty population instead of throwing.
                return null;
            }

            // NOTE: In order to avoid always having to pass a state to the fitness comparer,
            // which changes the semantics slightly by recalculating fitness, we have removed
            // the state parameter requirement from the fitness comparer and pass it in the
            // Organism API. Thus, they can decide whether to re-compute fitness and when.

            // determine how many organisms we'll pass on
            // the better/more fit organisms are at the beginning of the list
            int total = organisms.Count;
            // At least one survivor always. Example: 20 organisms at rate 0.25 gives 5.
            int nSurvivors = (int)Math.Max(1, Math.Round(survivalRate * total));

            // given a desired number of top-ranking organisms, we need to know
            // how many slots we have to fill with exceptional, but random organisms
            int nExceptions = (int)Math.Round(exceptionRate * (total - nSurvivors));

            // by process of elimination, we'll determine the number of children
            // to birth, where offspring come in pairs, thus the pairs term
            int nOffspring = (int)Math.Max(1, Math.Round((double)(total - nSurvivors - nExceptions) / (nSurvivors + nExceptions)));

            int convergeCount = 0;
            Organism previousChampion = null;

            // Only the first organism's generation is checked; survivors and exceptions are bumped
            // once each per pass.
            while (organisms[0].Generation < maxGeneration)
            {
                // sort the organisms based on their fitness
                organisms.Sort(comparer);

                // look for convergences
                if (convergences > 0 && previousChampion != null)
                {
                    // A reference-equal champion counts as converged without calling
                    // HasConvergedWith.
                    if (previousChampion == organisms[0] || previousChampion.HasConvergedWith(organisms[0], state))
                    {
                        // Returns only after the given number of consecutive converged
                        // generations; a value of 0 turns the check off.
                        if (++convergeCount >= convergences)
                        {
                            return organisms[0];
                        }
                    }
                    else
                    {
                        convergeCount = 0; // reset when there are interruptions to the chain of convergeness
                    }
                }
                // Set after the check, so the first sorted generation never counts toward
                // convergence.
                previousChampion = organisms[0];

                // present a new generation of children
                List<Organism> newOrganisms = new List<Organism>(total + nSurvivors + nExceptions);

                for (int level = 0; level < nSurvivors; level++)
                {
                    Organism o = organisms[level];

                    // if this organism is very fit, fast return
                    if (o.IsFitEnough(state))
                    {
                        return o;
                    }

                    // for two offspring for every organism, mutate that organism, according to
                    // the mapping function that transforms its generation number to the number of
                    // mutations allowed; organisms from the later generations are allowed to
                    // experience mutations of fewer genes than the size of the organism
                    int nMutations = (int)GeotrigEx.MapValue(o.Generation, 1, maxGeneration, o.Size, 1, true);

                    for (int p = 0; p < nOffspring; p++)
                    {
                        // create a child from this organism by passing in its array reference
                        Organism child = o.BirthMutated(nMutations, state);

                        // if the child is fit enough, fast return
                        if (child.IsFitEnough(state))
                        {
                            return child;
                        }

                        // add the child to our growing array
                        newOrganisms.Add(child);
                    }
                    // The parent survives alongside its children, carrying an incremented
                    // generation.
                    o.Generation++;
                    newOrganisms.Add(o); // children replace parents
                }

                // birth "exceptional" organisms to be on the safe side; these garuntee we don't get stuck in
                // a local max; especially important in very small populations; rank order selection
                // has to come from the nSurvivors
                for (int e = 0; e < nExceptions; e++)
                {
                    // Picks a random index from nSurvivors up to the last organism, assuming
                    // RandomEx.Integer includes both bounds. The same organism can be picked more
                    // than once.
                    int eLevel = RandomEx.Integer(nSurvivors, organisms.Count - 1);
                    Organism o = organisms[eLevel];

                    // obtain a mapped number of mutations, as above
                    int nMutations = (int)GeotrigEx.MapValue(o.Generation, 1, maxGeneration, o.Size, 1, true);

                    // same child-replace-parent code as above
                    for (int p = 0; p < nOffspring; p++)
                    {
                        Organism child = o.BirthMutated(nMutations, state);
                        newOrganisms.Add(child);
                    }
                    o.Generation++;
                    newOrganisms.Add(o); // children replace parents
                }

                // now that we have the new generation, make it the current generation so capacity isn't
                // required for nGenerations copies of array pointers
                organisms = newOrganisms;

                // check with the user for optional optimization callback
                if (fn != null)
                {
                    // The reported number is the generation that was just processed.
                    fn(organisms[0].Generation - 1); // generation was already bumped in while-loop
                }
            }

            // after all generations have been computed, determine the fittest
            int fittestIndex = -1;
            // Organisms with NaN fitness never win because NaN > x is false.
            double fittest = Double.MinValue;
            for (int i = 0; i < organisms.Count; i++)
            {
                // Cached fitness is used where it exists; otherwise fitness is recomputed with the
                // state.
                double fitness = organisms[i].FitnessAssignedAtBirth ? organisms[i].GetFitness() :organisms[i].GetFitness(state);

                if (fitness > fittest)
                {
                    fittestIndex = i;
                    fittest = fitness;
                }
            }
            // If every fitness is NaN, fittestIndex stays -1 and this throws.
            return organisms[fittestIndex];
        }
    }
}
