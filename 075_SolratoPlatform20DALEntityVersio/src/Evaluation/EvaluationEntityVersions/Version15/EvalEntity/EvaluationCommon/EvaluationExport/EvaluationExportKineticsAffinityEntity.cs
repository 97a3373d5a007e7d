/*
 * Kinetics and affinity export item. It adds flags for the on-off rate map and for rejected
 * series, plus the evaluation purpose, whose enum comes from the kinetics affinity settings
 * namespace.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeOnOffRateMap { get; set; }
        public KineticsAffinityPurposeDal Purpose { get; set; }
        public bool IncludeRejectedSeries { get; set; }
    }
}
