/*
 * Builds tooltip data for the injections of a given curve.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public interface ICurveTooltipInjectionDataProvider
    {
        IEnumerable<InjectionToolTipData> CreateTooltipDataForInjections(ICurveModel curve);
    }
}
