/*
 * A curve source subclass that adds no fields; its type alone marks subtracted curves as the point
 * source.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.CurvePointSource
{
    public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
    {
    }
}
