/*
 * Pairs the settings of one fit model with its results.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels
{
    public class FitEntity
    {
        public FitSettingsEntity Settings { get; set; }
        public FitResultsEntity Results { get; set; }
    }
}
