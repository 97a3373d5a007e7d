/*
 * Declares one lookup that returns a FeatureForEvaluation for an entity type and byte value.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.Services
{
    public interface IFeatureProvider
    {
        FeatureForEvaluation GetOrCreateFeature(EvaluationFeatureEntityType evaluationFeatureEntityType, byte entityValue);
    }
}
