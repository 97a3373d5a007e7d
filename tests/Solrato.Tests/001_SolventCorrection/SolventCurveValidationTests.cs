using System.Linq;
using Solrato.SignalProcessing.SignalCorrection.SolventCorrection;
using Xunit;

namespace Solrato.Tests.SolventCorrection
{
    /// <summary>
    /// Exclusion of points marked as outliers, by where they lie against the report point range.
    /// </summary>
    public class SolventCurveValidationTests
    {
        [Theory]
        [InlineData(RegionOfExclusion.Nowhere, new int[0])]
        [InlineData(RegionOfExclusion.OnlyOutsideNotEdges, new[] { 0 })]
        [InlineData(RegionOfExclusion.OutsideAndEdges, new[] { 0, 1 })]
        [InlineData(RegionOfExclusion.Everywhere, new[] { 0, 1, 3 })]
        public void ExcludeOutliers_ExcludesMarkedPointsInRegion(RegionOfExclusion region, int[] expected)
        {
            // x = -3 lies outside [1, 6], -1 is the edge next to the range, 2 is inside.
            float[] x = { -3, -1, 1, 2, 3, 4, 5, 6 };
            double[] y = x.Select(v => 0.1 * v * v + v).ToArray();
            var marked = new bool[x.Length];
            marked[0] = marked[1] = marked[3] = true;
            var validation = new SolventCurveValidation();
            validation.InitializeValidation(x, y, 1, 6, marked);

            var excluded = validation.ExcludeOutliers(region, new bool[x.Length]);

            Assert.Equal(expected, Enumerable.Range(0, x.Length).Where(i => excluded[i]).ToArray());
        }

        [Fact]
        public void ExcludeOutliers_KeepsEnoughPointsToFitTheCurve()
        {
            // Four points leave room for one exclusion, so of two marked points only the first goes.
            float[] x = { 1, 2, 3, 4 };
            double[] y = x.Select(v => 0.1 * v * v + v).ToArray();
            var validation = new SolventCurveValidation();
            validation.InitializeValidation(x, y, 1, 4, new[] { true, true, false, false });

            var excluded = validation.ExcludeOutliers(RegionOfExclusion.Everywhere, new bool[x.Length]);

            Assert.Equal(new[] { 0 }, Enumerable.Range(0, x.Length).Where(i => excluded[i]).ToArray());
        }
    }
}
