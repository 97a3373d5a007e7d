/*
 * Sample-curve chart view model that keeps the KinCurveModel it was created from, exposed as
 * ICurveModel so that UpdateColor can read its key and colour-by colour.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class SampleChartCurve : DefaultCurveViewModel
    {
        public ICurveModel Curve { get; }

        public SampleChartCurve(KinCurveModel curve, bool selectable, Func<string> tooltipProvider)
            : base(selectable, tooltipProvider)
        {
            Curve = curve;
        }
    }
}
