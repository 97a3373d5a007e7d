/*
 * Pairs the settings a fit was configured with and the results it produced; nothing here sets
 * either reference, so both start as null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels
{
    public class FitEntity
    {
        public FitSettingsEntity Settings { get; set; }
        public FitResultsEntity Results { get; set; }
    }
}
