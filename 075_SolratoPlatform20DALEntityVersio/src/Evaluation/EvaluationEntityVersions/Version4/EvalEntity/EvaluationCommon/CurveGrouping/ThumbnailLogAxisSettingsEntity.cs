/*
 * Carries a single flag choosing a logarithmic scale for thumbnail axes.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailLogAxisSettingsEntity
    {
        public bool IsLogarithmicScale { get; set; }
    }
}
