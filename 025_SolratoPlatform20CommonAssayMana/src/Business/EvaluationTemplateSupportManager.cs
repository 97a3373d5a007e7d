/*
 * Decides whether an evaluation template's selected features allow publishing in a regulated
 * procedure. It returns a flag and, only on refusal, a fixed message.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public static class EvaluationTemplateSupportManager
    {
        /// <summary>
        /// Publishing is refused when any feature selects binder prediction (plot) or quality
        /// prediction (kinetics/affinity); an empty sequence passes.
        /// </summary>
        public static (bool success, string errorMessage) IsSupportedInRegulatedProcedure(IEnumerable<FeatureForEvaluation> featureValues)
        {
            // && binds tighter than ||, so each feature type is checked only against its own
            // value. A single matching feature is enough to refuse.
            var success = !featureValues.Any(f => f.Type == EvaluationFeatureEntityType.PlotFeatureValue && f.Value == (int)PlotFeatureEntityValue.BinderPrediction ||
                                                  f.Type == EvaluationFeatureEntityType.KineticsAffinityFeatureValue && f.Value == (int)KineticsAffinityFeatureEntityValue.QualityPrediction);

            // The message is null whenever success is true.
            var errorMessage = success ? null : "Evaluation methods including binder prediction or quality prediction cannot be published.";

            return (success, errorMessage);
        }
    }
}
