/*
 * A curve source subclass with no members. Its runtime type alone marks points that come from
 * subtracted curves.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurvePointSource
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;

    public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
    {
    }
}
