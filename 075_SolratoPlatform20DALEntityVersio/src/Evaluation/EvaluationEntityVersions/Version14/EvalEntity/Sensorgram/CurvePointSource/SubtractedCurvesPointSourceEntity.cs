/*
 * It adds no members, so only its type sets it apart from other CurveSourceEntity sources.
 * DataLabelsEntity lists it as a known type for that reason.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurvePointSource
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

    public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
    {
    }
}
