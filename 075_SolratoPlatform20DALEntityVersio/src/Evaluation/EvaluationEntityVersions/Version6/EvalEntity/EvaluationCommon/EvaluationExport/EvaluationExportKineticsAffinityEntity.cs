/*
 * Export item for kinetics and affinity results, adding a flag for including the on-off rate map
 * and a kinetics affinity purpose value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeOnOffRateMap { get; set; }

        public KineticsAffinityPurposeDal Purpose { get; set; }
    }
}
