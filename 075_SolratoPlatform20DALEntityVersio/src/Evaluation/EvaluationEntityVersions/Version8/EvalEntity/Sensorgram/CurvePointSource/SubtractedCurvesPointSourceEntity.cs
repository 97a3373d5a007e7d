/*
 * Marks a curve source that takes points from subtracted curves. It adds no members, so only its
 * type sets it apart from other CurveSourceEntity kinds.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram.CurvePointSource
{
    public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
    {
        public SubtractedCurvesPointSourceEntity()
        { 
        }
    }
}
