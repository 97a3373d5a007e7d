/*
 * Extends the common thumbnail settings with a thumbnail type and log-axis settings for the
 * affinity X axis.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }

        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
    }
}
