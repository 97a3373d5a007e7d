/*
 * Extends the common thumbnail settings with the thumbnail type, the log-axis settings for the
 * affinity X axis and a flag for showing the steady state affinity line.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings {
	public class KineticsThumbnailSettingsEntity : ThumbnailSettingsEntity {
		public ThumbnailTypeDal ThumbnailType { get; set; }
		public ThumbnailLogAxisSettingsEntity AffinityXLogAxisSettings { get; set; }
		public bool IsSteadyStateAffinityLineShown { get; set; }
	}
}
