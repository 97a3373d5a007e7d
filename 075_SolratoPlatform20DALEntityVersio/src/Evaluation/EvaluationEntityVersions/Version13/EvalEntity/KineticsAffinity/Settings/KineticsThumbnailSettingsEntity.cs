/*
 * Extends the common thumbnail settings with a thumbnail type, log-axis settings for the affinity
 * x axis and a flag for showing the steady-state affinity line.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings
{
    public class KineticsThumbnailSettingsEntity : EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity
    {
        public ThumbnailTypeDal ThumbnailType { get; set; }
        public EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
        public bool IsSteadyStateAffinityLineShown { get; set; }
    }
}
