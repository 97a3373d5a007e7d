/*
 * Supplies the force functions and two preset parameter sets for a two-stage force-directed
 * layout, one stage for bins and one for nodes. Pairwise functions get a node pair plus their
 * distance and edge weight and return a scalar, while the global center pull returns a vector per
 * node. GetPoCForces and GetSpringForces wrap these delegates into NetworkGraphForceStepParameters
 * with fixed iteration counts, a shared time step and seed 0.
 */
using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    public static class BasicForces
    {
        /// <summary>
        /// Builds a spring of rest length `length`: weight 1, length 2, factor 2 at distance 3
        /// gives 1*(2-3)*2 = -2, and at distance 1 gives +2.
        /// </summary>
        private static PairwiseForce GetSpringForce(double length, double factor) =>
            (ref Node a, ref Node b, ref Pairwise p) => p.EdgeWeight * (length - p.Distance) * factor;

        /// <summary>
        /// Grows with the square of the distance and is zero for unconnected pairs, since
        /// EdgeWeight 0 cancels it.
        /// </summary>
        private static double EdgeAttractionBins(ref Node a, ref Node b, ref Pairwise p) =>
            p.EdgeWeight * Math.Pow(p.Distance, 2.0);

        private static double EdgeAttractionNodes(ref Node a, ref Node b, ref Pairwise p) =>
            p.EdgeWeight * 0.7 * Math.Pow(p.Distance, 1.8);

        /// <summary>
        /// Applies only closer than 2.5 and rises cubically as the gap closes; distance 1.5 gives
        /// 2*(1)^3 = 2.
        /// </summary>
        private static double NodeRepulsion(ref Node a, ref Node b, ref Pairwise p) =>
            p.Distance < 2.5 ? 2.0 * Math.Pow(2.5 - p.Distance, 3.0) : 0.0;

        /// <summary>
        /// Acts only between nodes of different bins; distance 1 gives -2*1.3^2 = -3.38, and at 3
        /// or more it stays at a constant -0.1.
        /// </summary>
        private static double BinRepulsion(ref Node a, ref Node b, ref Pairwise p) =>
            a.Bin != b.Bin
                ? p.Distance < 3 ? -2.0 * Math.Pow(1.3, 3 - p.Distance) : -0.1
                : 0.0;

        /// <summary>
        /// The exponent 8 keeps the term tiny for slight overlaps and steep for deep ones.
        /// </summary>
        private static double BinBinRepulsion(ref Node a, ref Node b, ref Pairwise p)
        {
            var combinedRadius = a.Radius + b.Radius;
            // Radii 1 and 1 at distance 1.5 overlap by 0.5, giving -40*0.5^8 = -0.15625; pairs not
            // overlapping get a constant -0.1.
            return p.Distance < combinedRadius
                ? -40.0 * Math.Pow(combinedRadius - p.Distance, 8.0)
                : -0.1;
        }

        /// <summary>
        /// Leaves nodes within length 4 of the origin untouched and pulls farther ones back toward
        /// it; length 6 scales the position by about -2.003.
        /// </summary>
        private static Vector2 CenterAttraction(ref Node n, ref FullGraph graph)
        {
            var len = n.Position.Length;
            return len < 4
                ? Vector2.Zero
                : n.Position * -(float)Math.Pow(len - 4, 1.002);
        }

        /// <summary>
        /// Both stages share the center pull, the time step, the 0.7 velocity limit and the 0.8
        /// dampening, and differ only in pairwise forces and iteration count.
        /// </summary>
        public static NetworkGraphForceParameters GetPoCForces(float dt, int binIterations, int nodeIterations)
        {
            var globalForces = new[] { new GlobalForce(CenterAttraction) };
            var forcesBins = new[] { new PairwiseForce(EdgeAttractionBins), new PairwiseForce(BinBinRepulsion) };
            var forcesNodes = new[] { new PairwiseForce(NodeRepulsion), new PairwiseForce(EdgeAttractionNodes), new PairwiseForce(BinRepulsion) };
            var binParameters = new NetworkGraphForceStepParameters(forcesBins, globalForces, new FixedIterationCountEndCriterion(binIterations), dt, 0.7f, 0.8f);
            var nodeParameters = new NetworkGraphForceStepParameters(forcesNodes, globalForces, new FixedIterationCountEndCriterion(nodeIterations), dt, 0.7f, 0.8f);
            return new NetworkGraphForceParameters(binParameters, nodeParameters, randomSeed: 0);
        }

        /// <summary>
        /// Replaces the power-law edge attractions with springs of rest length 2 for bins and 5 for
        /// nodes and drops NodeRepulsion.
        /// </summary>
        public static NetworkGraphForceParameters GetSpringForces(float dt, int binIterations, int nodeIterations)
        {
            var globalForces = new[] { new GlobalForce(CenterAttraction) };
            var forcesBins = new[] { GetSpringForce(2.0, 2.0), new PairwiseForce(BinBinRepulsion) };
            var forcesNodes = new[] { GetSpringForce(5.0, 2.0), new PairwiseForce(BinRepulsion) };
            var binParameters = new NetworkGraphForceStepParameters(forcesBins, globalForces, new FixedIterationCountEndCriterion(binIterations), dt, 0.7f, 0.8f);
            var nodeParameters = new NetworkGraphForceStepParameters(forcesNodes, globalForces, new FixedIterationCountEndCriterion(nodeIterations), dt, 0.7f, 0.8f);
            return new NetworkGraphForceParameters(binParameters, nodeParameters, randomSeed: 0);
        }
    }
}
