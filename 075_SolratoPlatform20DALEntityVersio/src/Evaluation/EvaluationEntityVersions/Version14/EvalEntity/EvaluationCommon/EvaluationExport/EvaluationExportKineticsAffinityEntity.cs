/*
 * Export options for a kinetics/affinity item. It adds three members to its base entity: an on/off
 * rate map flag, a purpose value and a flag for including rejected series.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
	public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
	{
		public bool IncludeOnOffRateMap { get; set; }
		public KineticsAffinityPurposeDal Purpose { get; set; }

		public bool IncludeRejectedSeries { get; set; }
	}

}
