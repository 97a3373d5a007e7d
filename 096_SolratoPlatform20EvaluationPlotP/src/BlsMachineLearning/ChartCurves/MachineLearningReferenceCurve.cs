/*
 * Draws a curve's reference as a large-gap dashed line. Styling, tooltip and markers come from the
 * base view model built for the measured curve, while the points come from the reference curve.
 * When the adjustment handler returns a blank-adjusted version, that version replaces the
 * reference. GetReferenceCurve is public and static and performs the substitution on its own.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using System.Collections.Generic;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using System.Linq;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning.ChartCurves
{
    public class MachineLearningReferenceCurve : SensorgramCurveViewModel
    {
        public MachineLearningReferenceCurve(
            ICurveModel referenceCurve,
            ICurveModel curveModel,
            ColorByViewModel colorByViewModel,
            IShowHideMarkersCallback callback,
            Func<string> tooltipProvider,
            CurveAdjustmentModelHandler adjustmentModelHandler)
            : base(curveModel, colorByViewModel, true, tooltipProvider, callback)
        {
            Shape = ChartCurveShape.LargeDistanceDashed;

            // Reassigning the parameter means the adjusted curve, if any, supplies the points on
            // the next line.
            referenceCurve = GetReferenceCurve(referenceCurve, adjustmentModelHandler);

            Points = new XyValuesSampleData(referenceCurve.XyValues);
        }

        public static ICurveModel GetReferenceCurve(ICurveModel referenceCurve, CurveAdjustmentModelHandler adjustmentModelHandler)
        {
            // update the reference curve if its y values have been adjusted.
            var adjustedReferenceCurve = adjustmentModelHandler.CreateBlankAdjustedCurves(new List<ICurveModel> { referenceCurve }).ToList();
            // An empty result keeps the original reference. With several results, only the first
            // is used.
            if (adjustedReferenceCurve.Any())
            {
                referenceCurve = adjustedReferenceCurve.First();
            }

            return referenceCurve;
        }
    }
}
