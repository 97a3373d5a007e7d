/*
 * Declares a single operation that takes an EvaluationEntity and returns an EvaluationEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;

namespace Solrato.Platform20.Evaluation.Services.Interfaces
{
    public interface IEvaluationEntityMapper
    {
        EvaluationEntity MapModel(EvaluationEntity entityToMap);
    }
}
