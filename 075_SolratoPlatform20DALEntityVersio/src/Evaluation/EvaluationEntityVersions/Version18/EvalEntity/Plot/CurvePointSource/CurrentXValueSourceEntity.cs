using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurvePointSource
{
    /// <summary>
    /// Version changed.
    /// </summary>
    public class CurrentXValueSourceEntity : CurveSourceEntity
    {
    }
}
