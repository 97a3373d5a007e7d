/*
 * Draws a medium-dashed curve whose points come from a MachineLearningGhostCurveModel built from
 * the source curve and the given ka and kd. Colour, tooltip and marker handling come from the base
 * view model for the source curve.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Common.JalviRo.Api;
using PlotBusiness_Models_MachineLearning = Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning.ChartCurves
{
    public class MachineLearningGhostCurve : SensorgramCurveViewModel
    {
        public MachineLearningGhostCurve(
            ICurveModel curveModel,
            ColorByViewModel colorByViewModel,
            IShowHideMarkersCallback callback,
            Func<string> tooltipProvider,
            double ka,
            double kd)
            : base(curveModel, colorByViewModel, false, tooltipProvider, callback)
        {
            // Exceptions from building the model propagate, and AdditionalSensorgramDataViewModel
            // catches them to omit ghost curves.
            var ghostCurveModel = new PlotBusiness_Models_MachineLearning.MachineLearningGhostCurveModel(
                curveModel, ka, kd);
            // The drawn points are the modelled profile, not the source curve's measured values.
            Points = new XyValuesSampleData(ghostCurveModel.XyValues);
            Shape = ChartCurveShape.MediumDistanceDashed;
        }
    }
}
