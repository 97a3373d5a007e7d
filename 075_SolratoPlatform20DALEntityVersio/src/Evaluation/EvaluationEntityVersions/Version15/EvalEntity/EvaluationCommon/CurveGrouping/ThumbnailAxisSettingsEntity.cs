/*
 * Manual minimum and maximum for one thumbnail axis, with the scale mode that applies to it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailAxisSettingsEntity
    {
        public float ManualMin { get; set; }
        public float ManualMax { get; set; }
        public ScaleModeDal ScaleMode { get; set; }
    }
}
