/*
 * Describes a fixed horizontal line on the residual chart at a given Y position. Red takes the
 * application's high-alert brush and any other colour the success brush. The line cannot be
 * dragged, has no tooltip, is always visible and does nothing when told its position was updated.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class QualityControlResidualBoundary : PropertyChangedNotifier, IChartBoundary
    {
        public Brush Color { get; }
        public bool Horizontal => true;
        public double Position { get; set; }

        public QualityControlResidualBoundary(QualityControlResidualBoundaryColor qualityControlColor, double position)
        {
            // TryFindResource returns null when the key is not found, so a missing brush resource
            // leaves Color null instead of throwing.
            Color = qualityControlColor == QualityControlResidualBoundaryColor.Red
                ? (Brush)Application.Current.TryFindResource("AlertHighBrush")
                : (Brush)Application.Current.TryFindResource("AlertSuccessBrush");
            Position = position;
        }

        public bool IsMouseDragEnabled => false;
        public string Tooltip => string.Empty;
        public bool Visible => true;
        public void PositionUpdated()
        {
        }

        public double DummyPositionForUpdate { get; set; }
        public ChartCurveShape Shape => ChartCurveShape.Line;
    }
}
