using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Settings for a minisensorgram.
    /// </summary>
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        /// <summary>
        /// Selects which kind of thumbnail to draw.
        /// </summary>
        public ThumbnailTypeDal ThumbnailType { get; set; }

        // The name is misleading since this settings entity is for sensorgram thumbnails
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
    }
}
