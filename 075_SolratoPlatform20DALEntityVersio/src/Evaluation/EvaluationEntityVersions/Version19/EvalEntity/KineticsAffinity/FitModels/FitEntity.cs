/*
 * Pairs a fit model's settings with the results of fitting it, and either may be null on a new
 * instance.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.FitModels
{
    public class FitEntity
    {
        public FitSettingsEntity Settings { get; set; }

        public FitResultsEntity Results { get; set; }
    }
}
