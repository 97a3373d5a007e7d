/*
 * Describes a fitted line for the chart API: fixed points, tooltip and brush, never selectable,
 * always visible and drawn as a line.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels
{
    public class FitCurve : IChartCurve
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Brush Color { get; }

        public ISampleData Points { get; }

        public string Tooltip { get; }

        public bool IsSelectable => false;

        public bool Visible => true;

        public ChartCurveShape Shape => ChartCurveShape.Line;

        public CurveDataBounds CurveDataBounds { get; }

        public FitCurve(IReadOnlyCollection<Point> points, string tooltip, Brush color)
        {
            // The data bounds are computed once from the wrapped points, so the curve is immutable
            // and PropertyChanged is never raised.
            Points = new FitPointdata(points);
            Tooltip = tooltip;
            Color = color;
            CurveDataBounds = new CurveDataBounds(Points);
        }
    }
}
