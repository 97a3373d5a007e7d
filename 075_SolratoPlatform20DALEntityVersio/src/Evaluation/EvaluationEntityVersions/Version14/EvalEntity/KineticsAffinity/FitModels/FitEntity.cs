/*
 * Pairs the settings of one fit model with the results of that fit.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels
{
  public class FitEntity
	{
		public	FitSettingsEntity Settings { get; set; }
		public FitResultsEntity Results { get; set; }
	}
}
