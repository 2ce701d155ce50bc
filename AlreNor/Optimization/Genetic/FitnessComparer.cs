using System.Collections.Generic;

namespace AlreNor.Optimization.Genetic
{
    /// <summary>
    /// Compares two organisms using a given fitness function. Invokes Fitness() for each
    /// organism, passing it a given state.
    /// </summary>
    public class FitnessComparer : IComparer<Organism>
    {
        /// <summary>
        /// Kept for the comparer's whole life; it is handed to ComputeFitness for every organism
        /// that has no fitness assigned at birth.
        /// </summary>
        private object _state;

        /// <summary>
        /// Instantiates a new fitness comparator with a given state to pass to the fitness
        /// function.
        /// </summary>
        public FitnessComparer(object state)
        {
            _state = state;
        }

        /// <summary>
        /// Compares two organisms using a fitness function. Organisms with higher fitness values will
        /// come first in the list.
        /// </summary>
        public virtual int Compare(Organism x, Organism y)
        {
            // if there was a fitness assigned at birth, use that instead of the fitness function
            // this relates to or avoids issues with non-deterministic initialization routines;
            double xFitness, yFitness;
            // Each organism is scored on its own, so it gets the same score in every comparison
            // whatever its partner.
            xFitness = x.FitnessAssignedAtBirth ? x.GetFitness() : x.ComputeFitness(_state);
            yFitness = y.FitnessAssignedAtBirth ? y.GetFitness() : y.ComputeFitness(_state);

            // a higher fitness is better
            if (xFitness > yFitness)
            {
                // Negative means x sorts first, so List.Sort puts the fittest organism at index 0.
                return -1;
            }
            if (xFitness < yFitness)
            {
                return +1;
            }
            return 0;
        }
    }
}
