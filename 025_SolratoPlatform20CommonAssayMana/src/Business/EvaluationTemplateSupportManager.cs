using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public static class EvaluationTemplateSupportManager
    {
        /// <summary>
        /// Publishing is refused when any feature selects binder prediction as the classification
        /// workflow or quality prediction as the sensor chip capture fit mode; an empty sequence
        /// passes.
        /// </summary>
        public static (bool success, string errorMessage) IsSupportedInRegulatedProcedure(IEnumerable<FeatureForEvaluation> featureValues)
        {
            var success = !featureValues.Any(f => f.Type == EvaluationFeatureEntityType.ClassificationWorkflow && f.Value == (int)ClassificationWorkflow.BinderPrediction ||
                                                  f.Type == EvaluationFeatureEntityType.SensorChipCapture && f.Value == (int)SensorChipCaptureFitMode.QualityPrediction);

            // The message is null exactly when success is true.
            var errorMessage = success ? null : "Evaluation methods including binder prediction or quality prediction cannot be published.";

            return (success, errorMessage);
        }
    }
}
