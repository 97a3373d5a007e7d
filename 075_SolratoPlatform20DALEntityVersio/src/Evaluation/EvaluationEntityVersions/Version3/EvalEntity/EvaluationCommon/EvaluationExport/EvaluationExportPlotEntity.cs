/*
 * Plot export settings: every item export option from the base plus a flag for including
 * adjustments.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
#pragma warning disable 618, CS1591
	public class EvaluationExportPlotEntity : EvaluationExportEvaluationItemBaseEntity
	{
		public bool IncludeAdjustments { get; set; }
	}
#pragma warning restore 618, CS1591
}
