/*
 * A CurveSourceEntity subtype with no members of its own, so its type alone marks the source. The
 * plot DataLabelsEntity lists it as a known type and AxisSettingEntity does not.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurvePointSource
{
    public class SubtractedCurvesPointSourceEntity : CurveSourceEntity
    {
    }
}
