/*
 * Evaluation export item that adds a flag for including parameters.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
	public class EvaluationExportConcentrationEntity : EvaluationExportEvaluationItemBaseEntity
	{
		public bool IncludeParameters { get; set; }
	}
}
