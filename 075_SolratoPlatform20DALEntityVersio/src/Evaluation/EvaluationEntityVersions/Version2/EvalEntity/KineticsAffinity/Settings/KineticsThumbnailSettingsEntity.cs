/*
 * Extends the shared thumbnail settings with the chosen thumbnail type and the log-axis settings
 * for the affinity thumbnail's x axis.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }
        public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
    }
}
