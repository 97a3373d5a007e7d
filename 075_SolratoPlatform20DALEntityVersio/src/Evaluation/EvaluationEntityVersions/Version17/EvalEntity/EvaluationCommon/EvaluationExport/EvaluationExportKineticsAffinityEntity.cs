/*
 * Evaluation item export settings, plus an on/off rate map flag, a kinetics and affinity purpose,
 * and a flag for including rejected series.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport {
    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity {
        public bool IncludeOnOffRateMap { get; set; }
        public KineticsAffinityPurposeDal Purpose { get; set; }
        public bool IncludeRejectedSeries { get; set; }
    }
}
