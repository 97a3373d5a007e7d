/*
 * A curve source subclass with no members of its own. Only its runtime type tells it apart from
 * the other sources.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;

    public class CurrentXValueSourceEntity : CurveSourceEntity
    {
    }
}
