/*
 * Kinetics/affinity export item that adds an on/off rate map flag, the evaluation purpose, and
 * whether rejected series are exported.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.EvaluationExport
{
    public class EvaluationExportKineticsAffinityEntity : EvaluationExportEvaluationItemBaseEntity
    {
        public bool IncludeOnOffRateMap { get; set; }
        public KineticsAffinityPurposeDal Purpose { get; set; }
        public bool IncludeRejectedSeries { get; set; }
    }
}
