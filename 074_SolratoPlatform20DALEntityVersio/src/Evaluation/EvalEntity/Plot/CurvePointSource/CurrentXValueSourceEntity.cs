/*
 * Adds nothing to CurveSourceEntity, so only its type marks this kind of source.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource
{
    public class CurrentXValueSourceEntity : CurveSourceEntity
    {
    }
}
