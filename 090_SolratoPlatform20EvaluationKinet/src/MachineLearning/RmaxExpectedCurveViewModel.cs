/*
 * Draws the expected Rmax as a fixed horizontal line that is always visible and cannot be dragged.
 * The constructor reads ExpectedRmax from the provider, and either a null provider or a null value
 * sets Position to NaN.
 */
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    public class RmaxExpectedCurveViewModel : PropertyChangedNotifier, IChartBoundary
    {
        /// <summary>
        /// The brush is fetched from ChartColors on every read.
        /// </summary>
        public Brush Color { get { return ChartColors.GetBrushFromColor(ChartColor.RmaxExpectedCurve); } }

        public string Tooltip
        {
            get { return "Expected Rmax"; }
        }

        public bool Visible { get { return true; } }

        public void PositionUpdated()
        {
        }

        public double DummyPositionForUpdate { get; set; }

        public ChartCurveShape Shape { get { return ChartCurveShape.Line; } }
        public CurveDataBounds CurveDataBounds { get; set; }
        public bool Horizontal { get { return true; } }

        public double Position { get; set; }
        public bool IsMouseDragEnabled { get { return false; } }

        public RmaxExpectedCurveViewModel(IExpectedRmaxProvider expectedRmaxProvider)
        {
            var expectedRmax = expectedRmaxProvider?.ExpectedRmax;
            // NaN rather than zero keeps a missing value distinct from a real Rmax of zero.
            Position = expectedRmax ?? double.NaN;
        }
    }
}
