/*
 * Pairs a fit model's settings with the results of that fit.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
{
    public class FitEntity
    {
        public FitSettingsEntity Settings { get; set; }
        public FitResultsEntity Results { get; set; }
    }
}
