/*
 * Adds nothing to CurveSourceEntity, so only its type marks this source.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource
{
    public class SubtractionCurvePointSourceEntity : CurveSourceEntity
    {
    }
}
