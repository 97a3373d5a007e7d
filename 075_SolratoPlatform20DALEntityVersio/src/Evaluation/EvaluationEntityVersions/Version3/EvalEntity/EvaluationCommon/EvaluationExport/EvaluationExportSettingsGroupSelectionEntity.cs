/*
 * Records, for one group key, whether that group is included in the export and whether it is
 * rejected in the evaluation.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
#pragma warning disable 618, CS1591
	public class EvaluationExportSettingsGroupSelectionEntity
	{
		public string GroupKey { get; set; }
		
		public bool IsIncluded { get; set; }
		
		public bool IsRejectedInEvaluation { get; set; }
	}
#pragma warning restore 618, CS1591
}
