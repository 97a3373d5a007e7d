/*
 * A control list item: solution name, control type and an optional concentration that is null when
 * absent.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment
{
	public class ListItemControlTypeEntity
	{
		public string Solution { get; set; }
		public ReportPointControlTypeDal ControlType { get; set; }
		public float? Concentration { get; set; }
	}
}
