/*
 * Turns sets of grid cells into outline shapes through OutlineArray. FindSelection marks each
 * given point directly. FindOutlines numbers the x and y antibodies in enumeration order and keeps
 * only Blocking or Displacement interactions. For each bin, it marks the cell at (column of the
 * second antibody, row of the first) for every kept interaction that touches the bin. It then tags
 * the resulting shapes with the bin's position in results.Bins. GetIdentifier maps a cell back to
 * an interaction with the same row and column convention.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    using System.Collections.Generic;
    using System.Linq;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

    public static class BinOutlineFinder
    {
        public static IEnumerable<BinShapes> FindSelection(IEnumerable<DiscretePoint> selectedSpace, int width, int height)
        {
            var points = selectedSpace.ToList();
            var arr = new OutlineArray(width, height);

            foreach (var p in points)
            {
                arr.AddSquare(p.X, p.Y);
            }

            // Selections are not tied to a bin, so every shape gets bin number 0.
            return arr.GetAllShapes().Select(shape => new BinShapes(shape, 0));
        }

        public static IEnumerable<BinShapes> FindOutlines(
            EpitopeBinningResults results,
            IEnumerable<AntibodyIdentifier> xs,
            IEnumerable<AntibodyIdentifier> ys)
        {
            // ToDictionary throws if two kept interactions share an identifier.
            var interactionsWithInterest = results.Interactions.Where(InteractionIsOfInterest)
                .ToDictionary(interaction => interaction.InteractionIdentifier);

            var xConversions = new TwoWayDictionary<int, AntibodyIdentifier>();
            var yConversions = new TwoWayDictionary<int, AntibodyIdentifier>();

            var i = 0;
            // Indexes start at 0, so column i is the i-th antibody of xs; rows are numbered the
            // same way from ys below.
            foreach (var ab in xs)
            {
                xConversions.Add(i++, ab);
            }

            i = 0;
            foreach (var ab in ys)
            {
                yConversions.Add(i++, ab);
            }

            var answer = new List<BinShapes>();

            // The bin number is the bin's zero-based position in results.Bins.
            var bini = 0;
            foreach (var bin in results.Bins)
            {
                // Passing false means an interaction with just one antibody in the bin still marks
                // a cell for that bin.
                answer.AddRange(ForBin(bin, bini++, interactionsWithInterest, xConversions, yConversions, false));
            }

            return answer;
        }

        private static IEnumerable<BinShapes> ForBin(
            IEnumerable<AntibodyIdentifier> ab,
            int bin,
            Dictionary<InteractionIdentifier, Interaction> interactions,
            TwoWayDictionary<int, AntibodyIdentifier> x,
            TwoWayDictionary<int, AntibodyIdentifier> y,
            bool onlyIncludeInside)
        {
            var binAbs = ab.ToHashSet();
            var inside = interactions.Values.Where(i => onlyIncludeInside
                ? InteractionIsInsideNetworkChartBin(i, binAbs)
                : InteractionIsInsideOrBetweenNetworkChartBins(i, binAbs));

            var arr = new OutlineArray(x.Count, y.Count);
            foreach (var interaction in inside)
            {
                // The first antibody picks the row and the second picks the column, the inverse of
                // GetIdentifier.
                var yi = y[interaction.First];
                var xi = x[interaction.Second];

                arr.AddSquare(xi, yi);
            }

            return arr.GetAllShapes().Select(shape => new BinShapes(shape, bin));
        }

        private static bool InteractionIsInsideOrBetweenNetworkChartBins(
            Interaction i,
            HashSet<AntibodyIdentifier> binAbs)
        {
            // With bin {A}, interaction (A, B) passes here but fails
            // InteractionIsInsideNetworkChartBin, which needs both antibodies in the bin.
            return binAbs.Contains(i.First) || binAbs.Contains(i.Second);
        }

        private static bool InteractionIsInsideNetworkChartBin(Interaction i, HashSet<AntibodyIdentifier> binAbs)
        {
            return binAbs.Contains(i.First) && binAbs.Contains(i.Second);
        }

        private static bool InteractionIsOfInterest(Interaction a)
        {
            return a.Blocking == EpitopeBinningBlockResponse.Blocking || a.Blocking == EpitopeBinningBlockResponse.Displacement;
        }

        public static InteractionIdentifier GetIdentifier(
            int x,
            int y,
            TwoWayDictionary<int, AntibodyIdentifier> xs,
            TwoWayDictionary<int, AntibodyIdentifier> ys)
        {
            // The identifier takes the row antibody first, matching ForBin, which reads the row
            // from First and the column from Second.
            return new InteractionIdentifier(ys[y], xs[x]);
        }
    }

    public class BinShapes
    {
        public BinShapes(IEnumerable<DiscretePoint> shape, int bin)
        {
            // ToList enumerates the shape once, so later reads of Shape don't rerun a lazy source
            // sequence.
            Shape = shape.ToList();
            Bin = bin;
        }

        public IEnumerable<DiscretePoint> Shape { get; }

        public int Bin { get; }
    }
}
