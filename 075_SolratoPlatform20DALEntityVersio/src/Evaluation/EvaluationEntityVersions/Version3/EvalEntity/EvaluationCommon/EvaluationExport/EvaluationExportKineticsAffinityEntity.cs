/*
 * Adds two things to the item export settings: a flag for including the on/off rate map, and a
 * KineticsAffinityPurposeDal purpose value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
#pragma warning disable 618, CS1591
	public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
	{
		public bool IncludeOnOffRateMap { get; set; }

		public KineticsAffinityPurposeDal Purpose { get; set; }
	}
#pragma warning restore 618, CS1591
}
