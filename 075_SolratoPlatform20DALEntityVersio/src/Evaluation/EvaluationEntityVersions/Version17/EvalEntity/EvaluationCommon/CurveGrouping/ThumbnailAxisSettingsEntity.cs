/*
 * Two unrelated axis settings holders for thumbnails: one holds a manual minimum, a manual maximum
 * and a scale mode, the other only a logarithmic flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping {
    public class ThumbnailAxisSettingsEntity {
        public float ManualMin { get; set; }
        public float ManualMax { get; set; }
        public ScaleModeDal ScaleMode { get; set; }
    }

    public class ThumbnailLogAxisSettingsEntity {
        public bool IsLogarithmicScale { get; set; }
    }
}
