using System;
using System.Collections.Generic;
using AlreNor.Extensions;

namespace AlreNor.Optimization;

////////////////////////////////////////////////////////////
// STATE SPACE OPTIMIZER ROOT
////////////////////////////////////////////////////////////
/// <summary>
/// State space optimizer root class.
/// Implement your optimizer classes by extending this class.
/// </summary>
public abstract class Optimizer
{
    /// <summary>
    /// All optimizers are called with this form of the Optimize() method.
    /// </summary>
    /// <param name="start">The initial optimization state.</param>
    /// <param name="state">Auxiliary test-specific state needed to compute costs.</param>
    /// <param name="fn">Function callback to indicate progress.</param>
    /// <returns>The optimized solution, if one is found.</returns>
    public abstract Optimization Optimize(Optimization start, object state = null, OptimizationCallback fn = null);

#region Constructors

    public Optimizer()
    {
        _nMoves = 0;
        // NaN marks "no satisficing cost", which IsSatisficeable checks, so by default only a cost
        // of exactly 0 counts as a solution.
        _satisficingCost = Double.NaN; //start out without a satisficing value
    }

#endregion

#region Public Properties

    /// <summary>
    /// Each optimizer is required to track how many moves it takes, if applicable.
    /// Moves do not accrue if only one Optimize() call is required.
    /// Moves accrue if multiple Optimize() calls are made, unless the optimizer is reset.
    /// </summary>
    public ulong NumMoves
    {
        get
        {
            return _nMoves;
        }
    }

    /// <summary>
    /// Each optimizer can set a satisficing value to return a workable solution, rather than an optimal solution.
    /// </summary>
    public double SatisficingCost
    {
        get
        {
            return _satisficingCost;
        }
        set
        {
            //setting it to a negative value might cause unintended consequences with the way this property works
            if (value > 0)
            {
                _satisficingCost = value;
                return;
            }
            throw new ArgumentOutOfRangeException("Argument out of range in Optimizer.SatisficingCost.");
        }
    }

    /// <summary>
    /// Determines if this optimizer is set to find a satisficeable value.
    /// The value is set and unset by setting and resetting the SatisficingCost property.
    /// </summary>
    public bool IsSatisficeable
    {
        get
        {
            //should not use the '==' operator on floating point numbers due to arithmetic error
            return !Double.IsNaN(_satisficingCost);
        }
    }

#endregion

#region Protected Methods

    /// <summary>
    /// Determines if an optimization is good enough to be considered a "solution".
    /// Effectively, it returns whether the IsSolution(double) overload is true for the optimization's cost.
    /// </summary>
    /// <param name="soln">The optimization being tested.</param>
    /// <param name="state">The test state, which can be null if not applicable.</param>
    /// <returns></returns>
    protected bool IsSolution(Optimization soln, object state = null)
    {
        double cost = soln.GetCost(state);
        return IsSolution(cost);
    }

    /// <summary>
    /// Determines if a cost is good enough to be considered a "solution".
    /// Costs that are exactly 0 are considered solutions.
    /// Thus, a lower bound of 0 is automatically applied.
    /// For non-zero costs, if a SatisficingCost is set, then a cost of at least as small as the satisficing cost is considered a "solution".
    /// Thus, an upper bound is supplied by the SatisficingCost.
    /// If the SatisficingCost has not been set, then only a cost of exactly 0 is considered a "solution".
    /// </summary>
    /// <param name="cost"></param>
    /// <returns></returns>
    protected bool IsSolution(double cost)
    {
        //0 is automatically a solution, and thus is a lower bound for any cost.
        //if not 0, but if SatisficingCost has been set, cost must be <= SatisficingCost to be considered a solution.
        return (cost == 0) || (IsSatisficeable && cost <= SatisficingCost);
    }

#endregion

#region Fields

    protected ulong _nMoves;
    protected double _satisficingCost;

#endregion

} //Optimizer

//A concrete optimizer to implement the hill-climber algorithm
public class HillClimber : Optimizer
{
#region Constructors

    /// <summary>
    /// Create a new HillClimber instance.
    /// </summary>
    public HillClimber()
    {
    }

#endregion

#region Public Methods

    public override Optimization Optimize(Optimization start, object state = null, OptimizationCallback fn = null)
    {
        // The count is reset on every call, so NumMoves reflects the most recent call only.
        _nMoves = 0; //reset number of moves

        //shocking it, aren't I
        if (IsSolution(start, state))
        {
            return start;
        }
        
        for (; ; )
        {
            // Starting at 0 means only strictly improving moves are taken. Ties and worse moves
            // end the climb, which guarantees that the loop terminates when costs are finite.
            double maxChange = 0;
            int idxMaxChange = -1;
            
            double oldCost = start.GetCost(state);
            List<Optimization> moves = start.GetMoves(); //get all of the next moves

            for (int i=0; i<moves.Count; i++)
            {
                double newCost = moves[i].GetCost(state);
                
                // The first neighbour that is good enough is returned at once, before the rest of
                // the list is scanned.
                if (IsSolution(newCost))
                {
                    //We can't have non-continuous values for _nMoves.
                    //_nMoves++ must happen before invoking fn() for progress-tracking behavior to work properly.
                    _nMoves++;
                    if (fn != null)
                        fn(_nMoves);

                    return moves[i];
                }

                // A positive change means the neighbour is cheaper. For example, going from 5.0 to
                // 3.5 gives a change of 1.5.
                double change = oldCost - newCost;
                if (change > maxChange)
                {
                    maxChange = change;
                    idxMaxChange = i;
                }
            }
            
            // No neighbour lowers the cost, which includes the case where GetMoves returns an
            // empty list. start is a local minimum and is returned.
            if (idxMaxChange == -1)
                break;  //no changes left
            
            start = moves[idxMaxChange];

            //We can't have non-continuous values for _nMoves.
            //_nMoves++ must happen before invoking fn() for progress-tracking behavior to work properly.
            _nMoves++;
            if (fn != null)
                fn(_nMoves);
        }
        
        return start;
    }

#endregion

} //HillClimber

//A concrete optimizer to implement the shotgun climbers algorithm
public class ShotgunClimbers : HillClimber
{
    protected const int CLIMBERS = 100;

#region Constructors

    /// <summary>
    /// Create a new ShotgunClimber instance.
    /// </summary>
    public ShotgunClimbers(int climbers = CLIMBERS)
    {
        _climbers = climbers;
    }

#endregion

#region Public Properties

    /// <summary>
    /// The number of times OptimizeClimb() is repeatedly called.
    /// </summary>
    public int Climbers
    {
        get
        {
            return _climbers;
        }
        set
        {
            if (value >= 1)
            {
                _climbers = value;
                return; 
            }
            throw new ArgumentOutOfRangeException("Argument out of range in ShotgunClimber.Climbers.");
        }
    }

#endregion

#region Primitive State Space Optimizer Methods

    public Optimization Optimize(Optimization start, int climbers = CLIMBERS, object state = null, OptimizationCallback fn = null)
    {
        // This goes through the Climbers property so that a count below 1 throws. The constructor
        // itself stores its argument unchecked.
        Climbers = climbers;
        return Optimize(start, state, fn);
    }


    public override Optimization Optimize(Optimization start, object state = null, OptimizationCallback fn = null)
    {
        ulong nOldMoves = 0;
        
        _nMoves = 0; //reset moves

        //oh how shocking, again
        if (IsSolution(start, state))
        {
            return start;
        }
        
        Optimization bestOpt = null;
        // Any finite cost beats this starting value, so bestOpt is null only when Climbers is 0 or
        // every climb returns a cost of MaxValue or NaN.
        double bestCost = Double.MaxValue;
        
        for (int i=0; i<_climbers; i++)
        {
            // Every climb starts from start.GetRandom(), so the caller's start is used only for
            // the solution check above and as the basis for the random states.
            Optimization opt = base.Optimize(start.GetRandom(), state); //hillclimb
            
            //track number of moves
            nOldMoves += _nMoves;
            _nMoves = nOldMoves;

            //The progress being tracked by "fn" will be for the climb, not for the shotgun climb.
            //It's not possible to add "nOldMoves" to "nMoves" before the function call because the whole basis of the algorithm is to restart
            //the hill climber at a new starting point.
            //nMoves will more or less correctly track the total number of moves that all hill climbers take, and will be proportionately correct.
            if(fn != null)
                fn(i + 1);
            
            double cost = opt.GetCost(state);
            
            if (IsSolution(cost))
                return opt;
            
            if (cost < bestCost)
            {
                bestCost = cost;
                bestOpt = opt;
            }
        }
        
        return bestOpt;
    }

#endregion

#region Fields

    protected int _climbers;

#endregion
    
}


////////////////////////////////////////////////////////////
// OPTIMIZATION
////////////////////////////////////////////////////////////
/// <summary>
/// Optimization abstract class contains the meat of the optimizer algorithm.
/// Implement your specific optimization problems by extending this class.
/// Essentially, the subclass wraps and manages some optimization state.
/// </summary>
public abstract class Optimization
{
#region Constructors

    public Optimization()
    {
    }

#endregion

#region Public Properties

    /// <summary>
    /// Return a reference to the underlying state, typically just the value held within the Optimization itself.
    /// </summary>
    public abstract object State { get; }

#endregion

#region Public Methods

    /// <summary>
    /// Return a copy of the Optimization.
    /// </summary>
    /// <returns></returns>
    public abstract Optimization Copy();

    /// <summary>
    /// Return a random solution using the current one as a basis.
    /// This should always return a Solution that is potentially random,
    /// unless there are only two Solutions possible.
    /// </summary>
    /// <returns></returns>
    public abstract Optimization GetRandom();

    /// <summary>
    /// Return a list of possible Optimizations based on changes to the current one.
    /// </summary>
    /// <returns></returns>
    public abstract List<Optimization> GetMoves();

    /// <summary>
    /// Return the cost associated with this Optimization.
    /// </summary>
    /// <param name="state">An auxiliary state object to direct the calculation of cost.</param>
    /// <returns></returns>
    public abstract double GetCost(object state = null);

    /// <summary>
    /// Return the state data formatted as a string.
    /// Once again, this is still pseudogeneric because we don't know what State is when we
    /// are constructing the Solution code base.
    /// The end-user must define the override, or there won't be meaningful output.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // This throws if State is null.
        return State.ToString();
    }

#endregion

} //Optimization

//A concrete optimizer to implement the simulated annealing algorithm
public class SimulatedAnnealer : Optimizer
{
    
    protected const double AUTO_SET_TEMP = -1.0;
    protected const double START_TEMP = 1.0;
    protected const double MIN_TEMP = 0.00001;    //Default value = 0.00001. PA: Range [0.00001-0.01].
    protected const double COOLING_RATE = 0.03;            //Default value = 0.03. PA: Range [0.001-0.1]
    protected const int ITERATIONS_PER_TEMP = 100; //Default value = 100.
    protected const double INITIAL_ACCEPTANCE_PROB = 0.99;

#region Constructors

    /// <summary>
    /// Create a new SimulatedAnnealer instance.
    /// </summary>
    /// <param name="startTemp">Starting temperature.</param>
    /// <param name="minTemp">Minimum temperature.</param>
    /// <param name="coolingRate">Cooling rate.</param>
    /// <param name="iterationsPerTemp">
    /// Iteration count per temperarure.
    /// PA: sample, accept, and reject at least 12xN moves per temperature, where N is the size of the SA state software [31].
    /// </param>
    public SimulatedAnnealer(double startTemp = START_TEMP, double minTemp = MIN_TEMP, double coolingRate = COOLING_RATE, int iterationsPerTemp = ITERATIONS_PER_TEMP)
    {
        // The constructor writes the fields directly and skips the range checks in the property
        // setters.
        _startTemp = startTemp;
        _minTemp = minTemp;
        _coolingRate = coolingRate;
        _iterPerTemp = iterationsPerTemp;
    }

#endregion

#region Public Properties

    /// <summary>
    /// The starting temperature.
    /// A high temperature can make the algorithm wander aimlessly, but works well for ill-conditioned problems.
    /// A low temperature makes the algorithm work more like hill climbing, 
    /// Default value = 1.0. PA: Use a temperature high enough to accept virtually all moves.
    /// </summary>
    public double StartTemperature
    {
        get
        {
            return _startTemp;
        }
        set
        {
            if (value > 0)
            {
                _startTemp = value;
                return;
            }
            throw new ArgumentOutOfRangeException("Argument out of range in SimulatedAnnealer.StartTemperature.");
        }
    }

    /// <summary>
    /// The temperature at optimization ends.
    /// The value assigned should be less than StartTemperature.
    /// Default value = 0.00001. PA: Range [0.00001-0.01].
    /// </summary>
    public double MinimumTemperature
    {
        get
        {
            return _minTemp;
        }
        set
        {
            // The minimum is checked against the current _startTemp. Lowering StartTemperature
            // afterwards is not rechecked, so the minimum can end up at or above the start.
            if (0 < value && value < _startTemp)
            {
                _minTemp = value;
                return;
            }
            throw new ArgumentOutOfRangeException("Argument out of range in SimulatedAnnealer.MinimumTemperature.");
        }
    }

    /// <summary>
    /// This finds a start temperature at which random uphill and downhill moves are accepted with
    /// an average probability of at least 0.99. Tuning always restarts from 1.0, whatever was set
    /// before, and the probability is sampled from random starting states rather than from sln
    /// itself.
    /// </summary>
    public void AutoSetTemperatures(Optimization sln, object state = null)
    {
        _startTemp = START_TEMP;
        for (; ; )
        {
            double acptProb = EstimateAcceptanceProbability(sln, _startTemp, state);
            if (acptProb >= INITIAL_ACCEPTANCE_PROB)
                break;

            //multiply temp by 2 or 10 based on probability
            _startTemp *= (acptProb <= 0.01) ? 10 : 2;
        }
        // The minimum is kept at a fixed ratio to the tuned start. For example, a start of 20
        // gives a minimum of 0.0002.
        _minTemp = _startTemp * MIN_TEMP;
    }

    protected double EstimateAcceptanceProbability(Optimization sln, double temperature, object state = null)
    {
        double acptProb = 0;
        // The constant sample count of 100 is always used here, not IterationsPerTemperature.
        int nLoops = ITERATIONS_PER_TEMP;
        for (int i = 0; i < nLoops; i++)
        {
            Optimization sln_1 = sln.GetRandom();
            List<Optimization> moves = sln_1.GetMoves();
            int idx = RandomEx.Integer(0, moves.Count - 1);
            Optimization sln_2 = moves[idx];

            //sln_1 = current solution
            //sln_2 = neighboring solution
            double cost_1 = sln_1.GetCost(state);
            double cost_2 = sln_2.GetCost(state); 
            
            acptProb += AcceptanceProbability(cost_1, cost_2, temperature);
        }
        return acptProb / nLoops;
    }

    /// <summary>
    /// The rate at which temperature decays.
    /// Should be a value between 0 and 1, though this is not checked.
    /// Default value = 0.03 (i.e., the temperature is multiplied by 0.97 each time). 
    /// PA: less than 30%.
    /// </summary>
    public double CoolingRate
    {
        get
        {
            return _coolingRate;
        }
        set
        {
            if (0 < value && value < 1)
            {
                _coolingRate = value;
                return;
            }
            throw new ArgumentOutOfRangeException("Argument out of range in SimulatedAnnealer.CoolingRate.");
        }
    }

    /// <summary>
    /// The number of times to iterate at each temperature before cooling.
    /// Default value = 100.
    /// PA: sample, accept, and reject at least 12xN moves per temperature, where N is the size of the SA state software [31].
    /// </summary>
    public int IterationsPerTemperature
    {
        get
        {
            return _iterPerTemp;
        }
        set
        {
            if (value >= 1)
            {
                _iterPerTemp = value;
                return;
            }
            throw new ArgumentOutOfRangeException("Argument out of range in SimulatedAnnealer.IterationsPerTemperature.");
        }
    }

#endregion

#region Primitive State Space Optimizer Methods

    public Optimization Optimize(Optimization start, double startTemp = AUTO_SET_TEMP, double minTemp = AUTO_SET_TEMP, double coolingRate = COOLING_RATE, int iterPerTemp = ITERATIONS_PER_TEMP, object state = null, OptimizationCallback fn = null)
    {
        // Negative values for both temperatures mean auto-tune, and positive values for both are
        // applied as given. Mixed signs, or a zero, are rejected.
        if (startTemp < 0 && minTemp < 0)
            AutoSetTemperatures(start, state);
        else if (startTemp > 0 && minTemp > 0)
        {
            // StartTemperature is set before MinimumTemperature because the minimum's setter
            // checks against the current start value. Reversing these two lines would reject valid
            // pairs.
            StartTemperature = startTemp;
            MinimumTemperature = minTemp;
        }
        else
            throw new ArgumentException("Arguments 'startTemp' and 'minTemp' must carry the same sign in SimulatedAnnealer.Optimize.");

        // These setters validate their values, so an out-of-range rate or iteration count throws
        // before any annealing happens.
        CoolingRate = coolingRate;
        IterationsPerTemperature = iterPerTemp;
        return Optimize(start, state, fn);
    }

    public override Optimization Optimize(Optimization start, object state = null, OptimizationCallback fn = null)
    {
        _nMoves = 0; //reset number of moves
        
        if (IsSolution(start, state)) //shtap ittttt
        {
            return start;
        }
        
        double oldCost = start.GetCost(state);
        // Annealing runs from the current _startTemp down to _minTemp. Both come from the
        // constructor, the properties or AutoSetTemperatures, and this overload never retunes
        // them. If _startTemp is already at or below _minTemp, the loop body never runs and start
        // comes back unchanged.
        double tmp = _startTemp;
        
        //update for 0-percent if fn is not null
        if (fn != null)
            fn(100.0);

        while (tmp > _minTemp)
        {
            for (int i = 0; i < _iterPerTemp; i++)
            {
                List<Optimization> moves = start.GetMoves();
                // RandomEx.Integer is called with an inclusive upper bound of Count - 1 here.
                // GetMoves must therefore return at least one move, or the indexing below fails.
                int idx = RandomEx.Integer(0, moves.Count - 1);

                //start = new state
                //oldCost = cost of old state
                //newCost = cost of new state
                //tmp = temperature
                
                double AP = AcceptanceProbability(oldCost, moves[idx].GetCost(state), tmp);
                double rand = RandomEx.Double(0, 1);

                //if the new candidate is good, accept, otherwise calculate acceptance probability
                if (AP >= rand)
                {
                    start = moves[idx];//track the new solution
                    // The cost is recomputed from the accepted state rather than reused, so
                    // oldCost always matches the state held in start.
                    oldCost = start.GetCost(state);
                    // Only accepted moves are counted. Rejected samples leave _nMoves unchanged.
                    _nMoves++;

                    if (IsSolution(oldCost))
                        return start;
                }
            }

            // Geometric cooling, so the number of temperature steps is about
            // log(min/start)/log(1-rate). For example, auto-set temperatures give min = start *
            // 0.00001, and at rate 0.03 that is ln(0.00001)/ln(0.97), about 378 steps, each of
            // _iterPerTemp tries.
            tmp *= 1 - _coolingRate; //COOLING RATE

            if (fn != null)
                fn((tmp / _startTemp) * 100);
        }
        
        return start;
    }


#endregion

#region Element-Specific Methods

    private double AcceptanceProbability(double oldCost, double newCost, double temperature)
    {
        //The magnitude of the energy difference 
        //between the current state and the neighboring state of the current solution
        //determines probability of accepting a neighboring state as the new optimal state.

        double prob;
        
        //The probability function P(e1,e2,T) must be non-zero 
        //even when e2>e1 (i.e., when the energy of the neighbour e2 is greater than that of the current state e1.
        //This feature is the most important and interesting in the SA algorithm.
        //It prevents the search from getting stuck in a local minimum, the major drawback of a greedy algorithm [37]. 
        //This condition ensures that the search will not stop at a local minimum 
        //and will generate an infinite homogeneous Markov chain.
        //PA: The probability of accepting an uphill [little to tiny] move
        //in the early stages of the search is relatively high. 
        //For example, the probability of accepting a move for which delta-E=kT1 is greater than 0.80.
        //In the later stages it is comparatively small
        //-say 0.01 or less for the same delta-E.

        //p (e1,e2,T)= 
        //{ 1                               if e2<e1
        //{ exp[-(e2-e1)/KT]                if e2>e1

        if (newCost < oldCost) //newCost is better than current state, so set to 1.0
            prob = 1d;
        else
            prob = Math.Exp(-(newCost - oldCost) / temperature);
        
        return prob;
    }

#endregion
    
#region Fields

    //Operator-specified
    protected double _startTemp;
    protected double _minTemp;
    protected double _coolingRate;
    protected int _iterPerTemp;

#endregion

}
