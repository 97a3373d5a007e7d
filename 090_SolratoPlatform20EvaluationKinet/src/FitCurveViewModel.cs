/*
 * Wraps a formula that maps an array of x values to y values as a calculated curve;
 * CalculateYValues passes the x values straight to the formula and returns its result unchecked.
 */
using System;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class FitCurveViewModel : PropertyChangedNotifier, ICalculatedCurve
    {
	    private readonly Func<double[], double[]> _formula;

	    public Brush Color { get; set; }

        public string Tooltip { get; set; }

        public bool IsSelectable { get; }

        /// <summary>
        /// Visible and AffectsAutoScale return true unconditionally.
        /// </summary>
        public bool Visible => true;

        public bool AffectsAutoScale => true;

        public ChartCurveShape Shape { get; set; }

        public CurveDataBounds CurveDataBounds { get; set; }


        public FitCurveViewModel(Func<double[], double[]> formula)
        {
            // Fixed to false at construction; only Color, Tooltip, Shape and CurveDataBounds can
            // change afterwards.
            IsSelectable = false;
            _formula = formula;
        }

        public double[] CalculateYValues(double[] xValues)
        {
            return _formula(xValues);
        }
    }
}
