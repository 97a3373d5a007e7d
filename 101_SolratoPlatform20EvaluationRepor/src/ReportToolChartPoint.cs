/*
 * Adapts a report injection, or an explicit position, brush and shape, into an immutable point for
 * the charting library. Every constructor ends in the five-argument one. The point is never
 * selectable, is always visible and does not affect auto-scaling when hidden.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    /// <summary>
    /// Suitable representation of a <see cref="ReportInjection"/>
    /// to be used in the Charting Library
    /// </summary>
    internal class ReportToolChartPoint : Common.PropertyChangedSupport.PropertyChangedNotifier, Common.JalviRo.Api.IChartPoint
    {
        public Point Point { get; }

        public bool IsSelectable => false;
        public bool Visible => true;
        public bool AffectsAutoScaleWhenHidden => false;
        public string Tooltip { get; }

        public Brush Color { get; }
        public ChartPointShape Shape { get; }
        public IChartLabel Label { get; } = NoLabel.NoLabelInstance; // To be updated if activated!

        /// <summary>
        /// Takes the injection's X and Y as the position and converts its web colour string to a
        /// WPF brush. It always uses the injection marker shape and passes no label, so Label stays
        /// the shared no-label instance.
        /// </summary>
        public ReportToolChartPoint(ReportInjection p)
            : this(new Point(p.X, p.Y), ReportToolBusiness.Models.ColorConverter.WpfBrushFromWeb(p.ColorRgb), ChartPointShape.InjectionMarker, null, p.Tooltip)
        {

        }

        public ReportToolChartPoint(Point position, Brush color, ChartPointShape shape)
            : this(position, color, shape, null, null)
        {
        }

        public ReportToolChartPoint(Point position, Brush color, ChartPointShape shape, string label, string tooltip)
        {
            Point = position;
            Color = color;
            Shape = shape;
            // A null label keeps the shared no-label instance, and a null tooltip leaves Tooltip
            // null.
            if (label != null) { Label = new EvaluationPointLabel(label); }
            if (tooltip != null) { Tooltip = tooltip; }
        }
    }
}
