/*
 * Named section of a method preview holding its list of key-value parameters; the list starts
 * null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool
{
	public class ReportToolMethodPreviewSectionEntity
	{
		public string Section { get; set; }
		public List<ReportToolMethodPreviewParameterEntity> Parameters { get; set; }
	}
}
