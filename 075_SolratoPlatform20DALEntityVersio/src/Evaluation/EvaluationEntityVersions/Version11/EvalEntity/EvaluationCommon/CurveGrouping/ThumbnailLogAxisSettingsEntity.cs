/*
 * Stores whether a thumbnail axis uses a logarithmic scale.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailLogAxisSettingsEntity
    {
        public bool IsLogarithmicScale { get; set; }
    }
}
