/*
 * Curve point source for the current X value; it has no members beyond those of its base.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource
{
    public class CurrentXValueSourceEntity : CurveSourceEntity
    {
    }
}
