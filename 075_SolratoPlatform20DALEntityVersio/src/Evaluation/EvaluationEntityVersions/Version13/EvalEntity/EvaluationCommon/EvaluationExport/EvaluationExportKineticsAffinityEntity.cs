/*
 * Kinetics and affinity export item: the shared evaluation-item settings, flags for the on/off
 * rate map and for rejected series, and a purpose value from the kinetics settings namespace.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeOnOffRateMap { get; set; }
        public KineticsAffinityPurposeDal Purpose { get; set; }
        public bool IncludeRejectedSeries { get; set; }
    }
}
