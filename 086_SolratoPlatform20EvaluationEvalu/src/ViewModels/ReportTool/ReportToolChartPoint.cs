/*
 * Represents a fixed, non-selectable, always-visible point drawn on a report chart, with position,
 * brush, shape, an optional label and an optional tooltip. Injection records are turned into
 * injection markers whose color comes from a web color string.
 */
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    internal class ReportToolChartPoint : PropertyChangedNotifier, IChartPoint
    {
        /// <summary>
        /// ReportInjection coordinates become the point; ColorRgb is converted to a WPF brush; no
        /// label is attached.
        /// </summary>
        public ReportToolChartPoint(ReportInjection p) : this(
            new Point(p.X, p.Y), 
            ReportToolBusiness.Models.ColorConverter.WpfBrushFromWeb(p.ColorRgb), ChartPointShape.InjectionMarker, null, p.Tooltip)
        {
        }

        public ReportToolChartPoint(Point position, Brush color, ChartPointShape shape)
            : this(position, color, shape, null, null)
        { }

        public ReportToolChartPoint(Point position, Brush color, ChartPointShape shape, string label, string tooltip)
        {
            Point = position;
            Color = color;
            Shape = shape;
            // When label is null, Label keeps the NoLabel instance from its initializer, so it is
            // never null.
            if (label != null)
            {
                Label = new EvaluationPointLabel(label);
            }

            if (tooltip != null)
            {
                Tooltip = tooltip;
            }
        }

        public Point Point { get; }

        public bool IsSelectable => false;
        public bool Visible => true;

        public IChartLabel Label { get; } = NoLabel.NoLabelInstance;

        public string Tooltip { get; }

        public Brush Color { get; }

        public ChartPointShape Shape { get; }
    }
}
