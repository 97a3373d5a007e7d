/*
 * Concentration export item; it adds a flag for including parameters to the shared evaluation item
 * options.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
{
	public class EvaluationExportConcentrationEntity : EvaluationExportEvaluationItemBaseEntity
	{
		public bool IncludeParameters { get; set; }
	}
}
