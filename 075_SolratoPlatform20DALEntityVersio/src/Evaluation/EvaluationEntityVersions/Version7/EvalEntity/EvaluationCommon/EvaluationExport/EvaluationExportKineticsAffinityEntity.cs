/*
 * Export item for kinetics and affinity results. On top of the evaluation item options, it adds
 * whether an on-off rate map is included and which kinetics-affinity purpose applies.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeOnOffRateMap { get; set; }
        public KineticsAffinityPurposeDal Purpose { get; set; }
    }
}
