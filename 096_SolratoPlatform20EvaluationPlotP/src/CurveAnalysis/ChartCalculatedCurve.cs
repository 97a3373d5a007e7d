/*
 * Adapts a function from x values to y values into a chart curve that is always visible, drawn as
 * a line, left out of auto-scaling, and carries a fixed brush and tooltip.
 */
using System;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public class ChartCalculatedCurve: PropertyChangedNotifier, ICalculatedCurve
    {
        private readonly Func<double[], double[]> _calculateYValues;

        public Brush Color { get; }

        public string Tooltip { get; }
        public bool Visible => true;
        public bool AffectsAutoScale => false;
        public ChartCurveShape Shape => ChartCurveShape.Line;
        public CurveDataBounds CurveDataBounds { get; }

        public double[] CalculateYValues(double[] xValues)
        {
            return _calculateYValues(xValues);
        }

        public ChartCalculatedCurve(Func<double[], double[]> calculateYValues, string tooltip, Brush color)
        {
            // The bounds cover the full double range on both axes rather than any data extent,
            // because the y values come from the delegate for whatever x values are requested.
            CurveDataBounds = new CurveDataBounds(double.MinValue, double.MinValue, double.MaxValue, double.MaxValue);
            Color = color;
            _calculateYValues = calculateYValues;
            Tooltip = tooltip;
        }
    }
}
