/*
 * Runs the axis arithmetic against a small IChartAxis implementation whose current and manual
 * ranges start equal. It covers wheel zoom, model-to-screen mapping in linear and logarithmic
 * mode, panning, and ordering and clamping of limits.
 */
using System.ComponentModel;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.JalviRo.Component.Helpers;
using Xunit;

namespace Solrato.Tests.JalviRo
{
    /// <summary>
    /// The axis arithmetic the chart area zooms, pans and places points with (no window needed).
    /// </summary>
    public class AxisTests
    {
        /// <summary>
        /// Only the range and the logarithmic flag vary between tests; every other member returns a
        /// fixed value.
        /// </summary>
        sealed class ChartAxis : IChartAxis
        {
            public ChartAxis(double min, double max, bool logarithmic = false)
            {
                CurrentMinMax = new MinMaxRange(min, max);
                ManualMinMax = new MinMaxRange(min, max);
                IsLogarithmic = logarithmic;
            }

            public event PropertyChangedEventHandler PropertyChanged;
            public bool Visible => true;
            public string Text => "Time";
            public string Unit => "s";
            public IMajorTickLabelProvider MajorTickLabelProvider => null;
            public bool IsMajorGridLinesShown => true;
            public bool IsMinorGridLinesShown => false;
            public bool IsLogarithmic { get; }
            public bool IsAutoScale => true;
            public Range CurrentMinMax { get; set; }
            public Range ManualMinMax { get; }
        }

        [Fact]
        public void WheelZoomKeepsThePointUnderTheCursorAndZoomOutUndoesIt()
        {
            var axis = new Axis { ChartAxis = new ChartAxis(0, 100) };

            // Zooming in at pixel 250 of 1000 shrinks 0..100 to 90 units while model 25 stays
            // under the cursor, giving 2.5..92.5. Zooming out at the same pixel returns to 0..100.
            axis.ZoomIn(250, 1000);
            Assert.Equal(90, axis.Size, 6);
            Assert.Equal(25, axis.ToModel(250, 1000), 6);

            axis.ZoomOut(250, 1000);
            Assert.Equal(0, axis.Min, 6);
            Assert.Equal(100, axis.Max, 6);
        }

        /// <summary>
        /// Linear 0..100 over 1000 pixels puts 25 at 250. Logarithmic 1..100 puts 10 halfway, since
        /// log10(10)/log10(100) = 0.5, which is pixel 500.
        /// </summary>
        [Theory]
        [InlineData(false, 25.0, 250.0)]
        [InlineData(true, 10.0, 500.0)]
        public void ModelAndScreenPositionsMapBothWays(bool logarithmic, double model, double screen)
        {
            var axis = new Axis { ChartAxis = new ChartAxis(logarithmic ? 1 : 0, 100, logarithmic) };

            Assert.Equal(screen, axis.ToScreen(model, 1000), 6);
            Assert.Equal(model, axis.ToModel(screen, 1000), 6);
        }

        [Fact]
        public void PanMovesBothLimitsByTheDraggedDistance()
        {
            var axis = new Axis { ChartAxis = new ChartAxis(0, 100) };

            // 100 of 1000 pixels is a tenth of the 100-unit range, so both limits rise by 10.
            axis.Translate(100, 1000);

            Assert.Equal(10, axis.Min, 6);
            Assert.Equal(110, axis.Max, 6);
        }

        /// <summary>
        /// Reversed limits are swapped and linear limits are held to plus or minus 1e13. In
        /// logarithmic mode a limit at or below zero becomes 1e-13, and the max becomes 1e-12 when
        /// both are negative.
        /// </summary>
        [Theory]
        [InlineData(false, 50.0, 10.0, 10.0, 50.0)]
        [InlineData(false, -1e20, 1e20, -1e13, 1e13)]
        [InlineData(true, -5.0, 100.0, 1e-13, 100.0)]
        [InlineData(true, -5.0, -1.0, 1e-13, 1e-12)]
        public void LimitsAreOrderedAndKeptInRange(bool logarithmic, double min, double max, double expectedMin, double expectedMax)
        {
            var axis = new Axis { ChartAxis = new ChartAxis(1, 10, logarithmic) };

            axis.SetAxisMinMax(min, max);

            Assert.Equal(expectedMin, axis.Min);
            Assert.Equal(expectedMax, axis.Max);
        }
    }
}
