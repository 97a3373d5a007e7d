/*
 * A curve source type with no members of its own; the empty public constructor keeps it creatable
 * without arguments.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurvePointSource
{
    public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
    {
        public SubtractedCurvesPointSourceEntity()
        {
        }
    }
}
