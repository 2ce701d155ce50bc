using System;
using System.Linq;

namespace AlreNor.Optimization.Genetic
{
    /// <summary>
    /// An abstract organism with generic DNA and a private fitness variable cache.
    /// </summary>
    public abstract class Organism
    {
        /// <summary>The generation of this organism.</summary>
        protected int _generation;

        /// <summary>
        /// Cached fitness value. May need to be computed by calling ComputeFitness() because
        /// the subclass does not always compute and assign this value when birthed. This is the
        /// cached value that is used to avoid frequent recomputation of fitness.
        /// </summary>
        protected double _fitness;

        /// <summary>
        /// Instantiates an organism.
        /// </summary>
        public Organism()
        {
            // fitness is not computed at binding
            // all generations start with 0
            _generation = 0;
            // NaN marks "no fitness cached"; FitnessAssignedAtBirth tests for exactly this value.
            _fitness = Double.NaN;
        }

        /// <summary>
        /// Allows getting and setting of this organism's generation.
        /// </summary>
        public virtual int Generation
        {
            get { return _generation; }
            // Ecosystem.Evolve bumps this once per generation survived; its loop ends when
            // organisms[0] reaches maxGeneration.
            set {  _generation = value; }
        }

        /// <summary>
        /// Because organisms are generic, a method to define their DNA is needed.
        /// </summary>
        public abstract object DNA { get; }

        /// <summary>
        /// Creates a deep copy of this organism.
        /// </summary>
        public abstract Organism Copy();

        /// <summary>
        /// Obtains a string representation of this organism. By default, this calls DNA.ToString().
        /// </summary>
        public override string ToString()
        {
            // Throws if a subclass returns a null DNA.
            return this.DNA.ToString();
        }

        /// <summary>
        /// Creates a child organism from this one, with some DNA randomly determined. The first generation
        /// is thus randomly determined, while successive generations incorporate child DNA. The
        /// state parameter allows for the contextual composition and assignment of random DNA,
        /// using some source code (given through the Organism subclass).
        /// </summary>
        public abstract Organism BirthRandom(object state = null);

        /// <summary>
        /// Creates a mutated child from this parent by mutating (at least) the given number of
        /// genes. This method actually mutates a child and not the parent itself. This means
        /// the call to BirthMutated must create a copy of itself and mutate the requested 
        /// number of child genes. This design provides for greater flexibility in birthing
        /// a child and mutating that child using shared source code between the two methods.
        /// </summary>
        public abstract Organism BirthMutated(int nMutations, object state = null);

        /// <summary>
        /// Gets whether a fitness value has been assigned and cached for this organism.
        /// </summary>
        public bool FitnessAssignedAtBirth
        {
            // True once a subclass stores a non-NaN fitness, for example while birthing.
            get { return !Double.IsNaN(_fitness); }
        }

        /// <summary>
        /// Retrieves the fitness of this organism. A fitness is only re-computed if a state
        /// is passed in, thus forcing it to re-computing (presumably because of nondeterminism
        /// in BirthRandom). Otherwise, the cached fitness will be returned.
        /// </summary>
        public double GetFitness(object state = null)
        {
            // if we are computing states, we'll want freshly computed fitnesses; otherwise, use the cache
            if (state != null)
            {
                // Any non-null state bypasses the cache and recomputes, and the result is not
                // stored back into _fitness.
                return ComputeFitness(state);
            }

            // With a null state this returns the cache as is, which is NaN if nothing was ever
            // assigned.
            return _fitness;
        }

        /// <summary>
        /// Computes a fitness value for this organism. Each organism should decide internally
        /// whether the state parameter is needed.
        /// </summary>
        public abstract double ComputeFitness(object state);

        /// <summary>
        /// Determines whether this organism has enough fitness for the ecosystem to return it.
        /// Each organism should decide internally whether the state parameter is needed.
        /// </summary>
        public abstract bool IsFitEnough(object state = null);

        /// <summary>
        /// Determines whether this organism has converged on the given organism.
        /// Each organism should decide internally whether the state parameter is needed.
        /// </summary>
        public abstract bool HasConvergedWith(Organism o, object state = null);

        /// <summary>
        /// Determines whether this organism has higher fitness than the given
        /// organism. Each organism should decide internally whether the state parameter is needed.
        /// This version provides a default implementation comparing GetFitness() values.
        /// </summary>
        public virtual bool IsFitterThan(Organism o, object state = null)
        {
            // With a null state both sides come from the cache, and if either is NaN the
            // comparison is false.
            double myFitness = this.GetFitness(state);
            double oppFitness = o.GetFitness(state);
            return myFitness > oppFitness;
        }

        /// <summary>
        /// Allows the user to query the number of genes in this organism.
        /// </summary>
        public abstract int Size { get; }

        /// <summary>
        /// Allows the user to obtain the value of a gene for inspection.
        /// </summary>
        public abstract object this[int index] { get; set; }
    }
}
