/*
 * Adds no members to CurveSourceEntity, so its type alone marks this kind of source.
 * Plot.DataLabelsEntity lists it as a known type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot.CurvePointSource
{
    public class CurrentXValueSourceEntity : CurveSourceEntity
    {
    }
}
