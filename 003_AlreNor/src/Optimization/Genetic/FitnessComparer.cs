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
        /// Kept for the comparer's whole life; it is handed to ComputeFitness on every comparison
        /// that cannot use cached values.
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
            double xx, yy;
            // Cached values are used only when both organisms have one, so the two sides are
            // always scored the same way.
            if (x.FitnessAssignedAtBirth && y.FitnessAssignedAtBirth)
            {
                xx = x.GetFitness();
                yy = y.GetFitness();
            }
            else
            {
                xx = x.ComputeFitness(_state);
                yy = y.ComputeFitness(_state);
            }

            // a higher fitness is better
            if (xx > yy)
            {
                // Negative means x sorts first, so List.Sort puts the fittest organism at index 0.
                return -1;
            }
            if (xx < yy)
            {
                return +1;
            }
            return 0;
        }
    }
}
