/*
 * Curve source marker for subtraction curve points. It adds no members, so the type alone carries
 * the meaning.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram.CurvePointSource
{
    public class SubtractionCurvePointSourceEntity : CurveSourceEntity
    {
    }
}
