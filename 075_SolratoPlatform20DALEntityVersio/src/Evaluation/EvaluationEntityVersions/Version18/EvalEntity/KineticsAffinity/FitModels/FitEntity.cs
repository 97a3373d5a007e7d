/*
 * Pairs the settings of one fit model with the results that fit produced.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.FitModels;

public class FitEntity
{
    public FitSettingsEntity Settings { get; set; }

    public FitResultsEntity Results { get; set; }
}
