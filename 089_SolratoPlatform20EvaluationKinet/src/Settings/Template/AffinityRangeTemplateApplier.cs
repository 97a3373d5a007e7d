/*
 * Copies the three affinity range settings (position, time and window) from a template onto an
 * evaluation model. There are no argument checks, so a null argument throws
 * NullReferenceException.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    internal static class AffinityRangeTemplateApplier
    {
        public static void Apply(AffinityRangeTemplateModel templateModel, AffinityRangeModel evaluationModel)
        {
            evaluationModel.RelativePosition = templateModel.RelativePosition;
            evaluationModel.RelativeTime = templateModel.RelativeTime;
            evaluationModel.Window = templateModel.Window;
        }
    }
}
