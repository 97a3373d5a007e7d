/*
 * Kinetics and affinity export item: beyond the shared options, it records the purpose and whether
 * to include the on-off rate map and the rejected series.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
	public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
	{
		public bool IncludeOnOffRateMap { get; set; }

		public KineticsAffinityPurposeDal Purpose { get; set; }

		public bool IncludeRejectedSeries { get; set; }
	}
}
