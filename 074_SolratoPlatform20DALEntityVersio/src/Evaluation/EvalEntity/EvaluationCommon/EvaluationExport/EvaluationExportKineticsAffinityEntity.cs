/*
 * Kinetics/affinity export item that adds an on/off-rate map flag, a purpose and a flag for
 * including rejected series.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
	public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
	{
		public bool IncludeOnOffRateMap { get; set; }
		public KineticsAffinityPurposeDal Purpose { get; set; }
		public bool IncludeRejectedSeries { get; set; }
	}
}
