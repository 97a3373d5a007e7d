/*
 * Hands out FeatureForEvaluation rows for type/value pairs. It returns an existing row from the
 * list it was given when one matches, and otherwise creates a new row with a fresh sequential id.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.Services
{
    public class FeatureProvider  : IFeatureProvider
    {
        /// <summary>
        /// Used only for lookups. The list is kept by reference and never added to.
        /// </summary>
        private readonly List<FeatureForEvaluation> _featuresForEvaluations;

        public FeatureProvider(List<FeatureForEvaluation> featuresForEvaluations)
        {
            _featuresForEvaluations = featuresForEvaluations;
        }

        public FeatureForEvaluation GetOrCreateFeature(EvaluationFeatureEntityType evaluationFeatureEntityType, byte entityValue)
        {
            var result = _featuresForEvaluations.FirstOrDefault(f => f.Type == evaluationFeatureEntityType && f.Value == entityValue);

            // A new row is not stored in the list, so two calls for the same missing pair return
            // two separate rows with different ids.
            return result ?? new FeatureForEvaluation { FeatureId = SequentialGuidGenerator.NewSequentialGuid(), Type = evaluationFeatureEntityType, Value = entityValue, };
        }
    }
}
