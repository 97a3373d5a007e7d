/*
 * A CurveSourceEntity subtype with no members, so its type alone marks the source.
 * Plot.DataLabelsEntity lists it as a known type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Table;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram.CurvePointSource
{
    public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
    {
    }
}
