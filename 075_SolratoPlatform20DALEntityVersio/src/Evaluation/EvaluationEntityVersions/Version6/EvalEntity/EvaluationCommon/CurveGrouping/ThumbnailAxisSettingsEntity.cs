/*
 * Keeps one thumbnail axis's scale mode and its manual minimum and maximum.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailAxisSettingsEntity
    {
        public float ManualMin { get; set; }

        public float ManualMax { get; set; }

        public ScaleModeDal ScaleMode { get; set; }
    }
}
