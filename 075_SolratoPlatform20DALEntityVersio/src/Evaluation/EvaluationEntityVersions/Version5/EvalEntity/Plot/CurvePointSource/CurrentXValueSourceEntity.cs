/*
 * Adds no members; the subtype itself marks the source as the current X value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.CurvePointSource {
    public class CurrentXValueSourceEntity : CurveSourceEntity {
    }
}
