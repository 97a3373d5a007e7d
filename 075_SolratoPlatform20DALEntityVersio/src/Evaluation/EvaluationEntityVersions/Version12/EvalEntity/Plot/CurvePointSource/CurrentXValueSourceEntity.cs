/*
 * A curve source for the current X value, adding no members to CurveSourceEntity.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource
{
    public class CurrentXValueSourceEntity : CurveSourceEntity
    { }
}
