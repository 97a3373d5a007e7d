using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// The X-value is determined by the series of the point,
    /// and is shared by all points in the series;
    /// Y value is specified by the curve segment.
    /// </summary>
    public class CurrentXValueSourceEntity : CurveSourceEntity
    {
    }
}
