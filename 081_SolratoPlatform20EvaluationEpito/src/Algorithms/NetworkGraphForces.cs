/*
 * Defines the data a force-directed layout step works with. A node is a circle carrying antibody
 * and bin indices, and each pair is described by distance, edge weight and direction. Step
 * parameters bundle pairwise and global forces, an end criterion, a time step, a velocity limit
 * and dampening. Two step sets plus a random seed form NetworkGraphForceParameters, and an end
 * criterion checks an EndCriterionData snapshot before and after a step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

#nullable enable

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    /// <summary>
    /// Both hooks receive the current snapshot and return a bool.
    /// </summary>
    public interface IEndCriterion
    {
        bool PreStep(EndCriterionData data);
        bool PostStep(EndCriterionData data);
    }

    /// <summary>
    /// Keeps the edge lookup private, so callers query connectivity only through HasEdge with two
    /// node indices.
    /// </summary>
    public class EndCriterionData
    {
        public EndCriterionData(Node[] nodes, Vector2[] forces, Func<int, int, bool> edges, int iteration)
        {
            Nodes = nodes;
            Forces = forces;
            Edges = edges;
            Iteration = iteration;
        }

        public bool HasEdge(int a, int b) => Edges(a, b);
        private Func<int, int, bool> Edges { get; }
        public Node[] Nodes { get; }
        public Vector2[] Forces { get; }
        public int Iteration { get; }
    }

    public class FixedIterationCountEndCriterion : IEndCriterion
    {
        public FixedIterationCountEndCriterion(int iterations) => MaxIterations = iterations;
        /// <summary>
        /// Both checks return true once the iteration count reaches MaxIterations; with 10,
        /// iterations 0 to 9 give false and 10 gives true.
        /// </summary>
        public bool PreStep(EndCriterionData data) => data.Iteration >= MaxIterations;
        public bool PostStep(EndCriterionData data) => data.Iteration >= MaxIterations;
        public int MaxIterations { get; }
    }

    /// <summary>
    /// Position and Radius read and write the wrapped circle. Since Node is a struct, changes
    /// through a copy do not reach the array element.
    /// </summary>
    public struct Node
    {
        private Circle _circle;

        public int Antibody { get; set; }
        public int Bin { get; set; }
        public Vector2 Position { get => _circle.Middle; set => _circle.Middle = value; }
        public float Radius { get => _circle.Radius; set => _circle.Radius = value; }
    }

    public struct Circle
    {
        public Vector2 Middle { get; set; }
        public float Radius { get; set; }

        /// <summary>
        /// Compares squared lengths to avoid a square root, and touching counts as overlap: centers
        /// 2 apart with radii 1 and 1 give 4 &lt;= 4.
        /// </summary>
        public static bool Overlaps(Circle a, Circle b)
        {
            var difference = b.Middle - a.Middle;
            var combinedRadii = a.Radius + b.Radius;
            return difference.LengthSquared <= combinedRadii * combinedRadii;
        }
    }

    public struct Pairwise
    {
        /// <summary>
        /// The distance between the two respective input elements.
        /// </summary>
        public double Distance { get; set; }
        /// <summary>
        /// The edge weight between the two respective input elements.
        /// Edge weight 0 means that two elements are unconnected.
        /// </summary>
        public double EdgeWeight { get; set; }
        /// <summary>
        /// Whether the two respective input elements are connected,
        /// i.e. their edge weight is not 0.
        /// </summary>
        public bool IsConnected => EdgeWeight != 0;
        /// <summary>
        /// The normalized vector between the two respective input elements.
        /// </summary>
        public Vector2 NormalizedDifference { get; set; }
    }

    public struct FullGraph
    {
        public Node[] Nodes { get; set; }
    }

    public struct DiscretePoint : IEquatable<DiscretePoint>
    {
        public DiscretePoint(int x, int y) => (X, Y) = (x, y);

        public int X { get; }
        public int Y { get; }

        public override bool Equals(object obj) => obj is DiscretePoint && Equals((DiscretePoint)obj);
        public bool Equals(DiscretePoint other) => X == other.X && Y == other.Y;
        /// <summary>
        /// Mixes both coordinates so (1, 2) and (2, 1) usually hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1861411795;
            hashCode = hashCode * -1521134295 + X.GetHashCode();
            hashCode = hashCode * -1521134295 + Y.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(DiscretePoint a, DiscretePoint b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(DiscretePoint a, DiscretePoint b) => !(a == b);

        /// <summary>
        /// Uses invariant formatting so the output does not depend on the current culture.
        /// </summary>
        public override string ToString() => Formatter.Invariant($"({X}, {Y})");
    }

    public class NetworkGraphForceParameters
    {
        public NetworkGraphForceParameters(NetworkGraphForceStepParameters bins, NetworkGraphForceStepParameters nodes, int randomSeed)
        {
            Bins = bins;
            Nodes = nodes;
            RandomSeed = randomSeed;
        }

        public NetworkGraphForceStepParameters Bins { get; }
        public NetworkGraphForceStepParameters Nodes { get; }
        public int RandomSeed { get; }
    }

    public class NetworkGraphForceStepParameters
    {
        /// <summary>
        /// The force sequences are copied to arrays here, so later changes to the passed
        /// enumerables do not affect the parameters.
        /// </summary>
        public NetworkGraphForceStepParameters(IEnumerable<PairwiseForce> pairwiseForces, IEnumerable<GlobalForce> globalForces, IEndCriterion endCriterion, float iterationTime, float velocityActivationFunctionLimit, float velocityDampeningFactor)
        {
            PairwiseForces = pairwiseForces.ToArray();
            GlobalForces = globalForces.ToArray();
            EndCriterion = endCriterion;
            IterationTime = iterationTime;
            VelocityActivationFunctionLimit = velocityActivationFunctionLimit;
            VelocityDampeningFactor = velocityDampeningFactor;
        }

        public IEnumerable<PairwiseForce> PairwiseForces { get; }
        public IEnumerable<GlobalForce> GlobalForces { get; }
        public IEndCriterion EndCriterion { get; }
        public float IterationTime { get; }
        public float VelocityActivationFunctionLimit { get; }
        public float VelocityDampeningFactor { get; }
    }
}
