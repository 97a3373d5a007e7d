/*
 * A curve source column that chooses a Bls machine learning value through Type, extending
 * CurveSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning
{
    public class BlsMachineLearningCurveSourceEntity: CurveSourceEntity
    {
        public BlsMachineLearningColumnTypeDal Type { get; set; }
    }
}
