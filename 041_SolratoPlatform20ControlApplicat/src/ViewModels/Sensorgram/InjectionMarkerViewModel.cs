/*
 * Describes a fixed-style chart point for an injection: always visible, drawn with the injection
 * marker brush and shape, without a label, not selectable and ignored by autoscaling when hidden.
 * Only its position and tooltip are set by callers.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    internal class InjectionMarkerViewModel : PropertyChangedNotifier, IChartPoint
    {
        public Point Point { get; set; }

        public bool Visible { get; } = true;

        public Brush Color { get; } = ChartColors.InjectionMarker;

        public ChartPointShape Shape { get; } = ChartPointShape.InjectionMarker;

        public IChartLabel Label { get; } = NoLabel.NoLabelInstance;

        public bool IsSelectable { get; }

        public bool AffectsAutoScaleWhenHidden => false;

        public string Tooltip { get; set; }
    }
}
