/*
 * Axis settings for thumbnails: a scale mode plus manual minimum and maximum values held as
 * floats.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping
{
    public class ThumbnailAxisSettingsEntity
    {
        public float ManualMin { get; set; }
        public float ManualMax { get; set; }
        public ScaleModeDal ScaleMode { get; set; }
    }
}
