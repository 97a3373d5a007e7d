/*
 * Adds no members; the subtype itself marks the source as subtracted curves.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram.CurvePointSource {
    public class SubtractedCurvesPointSourceEntity : CurveSourceEntity {
    }
}
