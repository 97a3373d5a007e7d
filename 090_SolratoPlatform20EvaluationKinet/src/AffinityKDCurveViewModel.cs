/*
 * Represents one KD value as a fixed chart boundary. The constructor stores the KD as Position.
 * The boundary always reports itself as visible, vertical (Horizontal is false) and not draggable.
 * PositionUpdated does nothing, so a position change triggers no follow-up work here.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels {

    public class AffinityKDCurveViewModel : PropertyChangedNotifier, IChartBoundary {

        public Brush Color { get; set; }
        public string Tooltip { get; }
        public bool Visible => true;
        public void PositionUpdated() { }
        public double DummyPositionForUpdate { get; set; }
        public ChartCurveShape Shape { get; }
        public CurveDataBounds CurveDataBounds { get; set; }
        public bool Horizontal => false;
        public double Position { get; set; }
        public bool IsMouseDragEnabled => false;

        public AffinityKDCurveViewModel(string tooltip, double KD, ChartCurveShape shape)
        {
            Shape = shape;
            Position = KD;
            Tooltip = tooltip;
        }
    }
}
