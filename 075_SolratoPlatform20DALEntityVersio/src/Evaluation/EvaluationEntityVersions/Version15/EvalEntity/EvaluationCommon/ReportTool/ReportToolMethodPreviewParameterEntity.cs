/*
 * One key and value pair, both strings, inside a method preview section.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool
{
	public class ReportToolMethodPreviewParameterEntity
	{
		public string Key { get; set; }
		public string Value { get; set; }
	}
}
