using System;
using System.Collections.Generic;
using System.Linq;
using AlreNor.Data;
using AlreNor.Extensions;
using AlreNor.Optimization;
using AlreNor.Optimization.Genetic;
using Xunit;

namespace PointingMagnifier.Tests
{
    /// <summary>
    /// Graph, the three optimizers and the genetic Ecosystem on small problems.
    /// </summary>
    public class GraphAndOptimizationTests
    {
        [Fact]
        public void GraphConnectsDisconnectsAndClusters()
        {
            Graph g = new Graph();
            for (int id = 0; id < 5; id++)
            {
                g.AddNode(id);
            }
            // A duplicate id is refused and the existing node kept.
            Assert.False(g.AddNode(3));
            // The last argument links both ways, as the two HasConnectionTo checks below show.
            Assert.True(g.Connect(0, 1, 0.2, true));
            Assert.True(g.Connect(2, 3, 0.3, true));
            Assert.True(g.Connect(3, 4, 0.1, true));
            Assert.True(g.Connect(2, 4, 0.4, true));
            Assert.True(g.Connect(1, 2, 5.0, true)); // too weak a tie to cluster
            // Node 9 does not exist, so nothing is linked.
            Assert.False(g.Connect(0, 9));
            Assert.True(g.GetNode(0).HasConnectionTo(g.GetNode(1)));
            Assert.True(g.GetNode(1).HasConnectionTo(g.GetNode(0)));

            Assert.True(g.Disconnect(1, 2, true));
            Assert.False(g.GetNode(1).HasConnection(g.GetNode(2)));
            // A second disconnect finds no link and returns false.
            Assert.False(g.Disconnect(1, 2));
            // Four links both ways are eight connections, each counted once.
            Assert.Equal(8, g.GetAllConnections(true).Count);
            Assert.Equal("Nodes: 5; Connections: 8", g.ToString());

            List<double> progress = new List<double>();
            // Only links lighter than 1 join a cluster, so the 5.0 link would not merge the groups
            // even if it were still there.
            List<List<Graph.Node>> clusters = g.Cluster(c => c.Weight < 1, p => progress.Add(p));
            Assert.Equal(new[] { "0 1", "2 3 4" },
                clusters.Select(c => string.Join(" ", c.Select(n => n.ID).OrderBy(i => i))).OrderBy(s => s));
            // Progress starts at the node count, 5, and counts down to 0.
            Assert.Equal(5, progress[0]);
            Assert.Equal(0, progress.Last());
            // An empty graph gives null, not an empty list.
            Assert.Null(new Graph().Cluster(c => true));

            Assert.True(g.RemoveNode(3));
            // Removing a node also removes the links that other nodes had to it.
            Assert.False(g.GetNode(2).HasConnection(3));
        }

        /// <summary>
        /// An integer in [0, 40] whose cost is its squared distance from 27.
        /// </summary>
        private class Parabola : Optimization
        {
            private readonly int _x;
            public Parabola(int x) { _x = x; }
            public override object State { get { return _x; } }
            public override Optimization Copy() { return new Parabola(_x); }
            public override Optimization GetRandom() { return new Parabola(RandomEx.Integer(0, 40)); }
            public override List<Optimization> GetMoves()
            {
                List<Optimization> moves = new List<Optimization>();
                if (_x > 0) moves.Add(new Parabola(_x - 1));
                if (_x < 40) moves.Add(new Parabola(_x + 1));
                return moves;
            }
            /// <summary>
            /// The state argument is ignored; the cost is 0 only at 27.
            /// </summary>
            public override double GetCost(object state = null) { return (_x - 27) * (_x - 27); }
        }

        [Fact]
        public void OptimizersFindTheMinimum()
        {
            HillClimber climber = new HillClimber();
            List<double> moves = new List<double>();
            // Each accepted move reports the running move count.
            Assert.Equal(27, climber.Optimize(new Parabola(3), null, p => moves.Add(p)).State);
            // Going from 3 to 27 one step at a time takes 24 moves.
            Assert.Equal(24ul, climber.NumMoves);
            Assert.Equal(Enumerable.Range(1, 24).Select(i => (double)i), moves);

            // The parabola has one minimum, so any climber that only goes downhill ends at 27.
            Assert.Equal(27, new ShotgunClimbers(5).Optimize(new Parabola(0)).State);

            SimulatedAnnealer annealer = new SimulatedAnnealer();
            Assert.Equal(27, annealer.Optimize(new Parabola(0), 5.0, 0.001, 0.05, 50).State);
            // A negative third argument is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => annealer.Optimize(new Parabola(0), 5.0, -1.0));

            // A satisficing cost stops early at a good enough state.
            climber.SatisficingCost = 10;
            // A cost of at most 10 means |x - 27| ≤ 3, since 3² = 9 and 4² = 16, so the run may
            // stop anywhere in 24..30.
            Assert.InRange((int)climber.Optimize(new Parabola(0)).State, 24, 30);
        }

        /// <summary>
        /// Eight bits whose fitness is the number of ones.
        /// </summary>
        private class Bits : Organism
        {
            private readonly bool[] _genes = new bool[8];
            public override object DNA { get { return string.Concat(_genes.Select(b => b ? "1" : "0")); } }
            public override Organism Copy()
            {
                Bits copy = new Bits();
                Array.Copy(_genes, copy._genes, 8);
                // The copy keeps the generation; BirthRandom leaves it at its default.
                copy.Generation = Generation;
                return copy;
            }
            public override Organism BirthRandom(object state = null)
            {
                Bits child = new Bits();
                // Integer includes both bounds, so 0..1 is a fair coin.
                for (int i = 0; i < 8; i++) child._genes[i] = RandomEx.Integer(0, 1) == 1;
                return child;
            }
            public override Organism BirthMutated(int nMutations, object state = null)
            {
                Bits child = (Bits)Copy();
                for (int i = 0; i < nMutations; i++)
                {
                    // 0..7 covers all eight genes. The same gene may be picked twice, which undoes
                    // its flip.
                    int gene = RandomEx.Integer(0, 7);
                    child._genes[gene] = !child._genes[gene];
                }
                return child;
            }
            public override double ComputeFitness(object state) { return _genes.Count(b => b); }
            public override bool IsFitEnough(object state = null) { return ComputeFitness(state) == 8; }
            public override bool HasConvergedWith(Organism o, object state = null) { return DNA.Equals(o.DNA); }
            /// <summary>
            /// Sets the fitness directly, without ComputeFitness.
            /// </summary>
            public Bits Born(double fitness) { _fitness = fitness; return this; }
            public override int Size { get { return 8; } }
            public override object this[int index] { get { return _genes[index]; } set { _genes[index] = (bool)value; } }
        }

        [Fact]
        public void EcosystemPopulatesAndEvolves()
        {
            Ecosystem eco = new Ecosystem();
            List<Organism> population = eco.Populate(20, new Bits());
            Assert.Equal(20, population.Count);
            Organism best = eco.Evolve(population, new FitnessComparer(null), 500, 0.25, 0.1);
            Assert.Equal("11111111", best.DNA);
            // An empty population gives null.
            Assert.Null(eco.Evolve(new List<Organism>(), new FitnessComparer(null), 10, 0.5));

            // A fitness given at birth counts, also against an organism that has none.
            Bits born = new Bits().Born(9);
            List<Organism> pair = new List<Organism> { best, born };
            pair.Sort(new FitnessComparer(null));
            // Born's 9 beats best's 8, the most eight bits can score. It sorts first, so the
            // comparer puts the fittest first.
            Assert.Same(born, pair[0]);
        }
    }
}
