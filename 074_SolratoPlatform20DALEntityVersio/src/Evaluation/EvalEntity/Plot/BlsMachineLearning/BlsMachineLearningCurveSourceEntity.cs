/*
 * Curve source whose column is chosen by a Bls machine learning column type.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning
{
    public class BlsMachineLearningCurveSourceEntity : CurveSourceEntity
    {
        public BlsMachineLearningColumnTypeDal Type { get; set; }
    }
}
