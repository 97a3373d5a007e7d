/*
 * Builds chart data for one kinetic curve. The constructor wraps the curve's XY values as chart
 * points and picks a line shape once, from the curve's exclusion state and markers.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    /// <summary>
    /// Class holding dynamic data for the sensorgram curve. In addition to basic curve data also holds information about curve UI state.
    /// </summary>
    public class KineticsCurveViewModel : DefaultCurveViewModel
    {
        public KinCurveModel Curve { get; }

        public KineticsCurveViewModel(KinCurveModel curve, bool selectable, Func<string> tooltipProvider, bool isCurveMarkersShown) : base(selectable, tooltipProvider)
        {
            Curve = curve;
            Points = new XyValuesSampleData(curve.XyValues);
            // Shape is computed only here, so it doesn't follow later changes to exclusion or
            // marker display on its own.
            Shape = CurveShape(curve, isCurveMarkersShown);
        }

        /// <summary>
        /// Excluded curves get the excluded line styles. A marker variant is chosen only when
        /// markers are shown and the curve has at least one marker, which gives four possible
        /// shapes.
        /// </summary>
        private static ChartCurveShape CurveShape(KinCurveModel curve, bool isCurveMarkersShown)
        {
            if (curve.Markers.Excluded)
            {
                if (isCurveMarkersShown && curve.Markers.HasCurveAnyMarker())
                    return ChartCurveShape.LineExcludedWithMarker;
                else
                    return ChartCurveShape.LineExcluded;
            }
            else
            {
                if (isCurveMarkersShown && curve.Markers.HasCurveAnyMarker())
                    return ChartCurveShape.LineWithMarker;
                else
                    return ChartCurveShape.Line;
            }
        }
    }
}
