/*
 * Sensorgram curve source kind without members of its own; only its type sets it apart from other
 * CurveSourceEntity kinds.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram.CurvePointSource
{
    public class SubtractionCurvePointSourceEntity : CurveSourceEntity
    {
    }
}
