/*
 * Holds the caption options of a chart: one flag for the system caption, one for a custom caption,
 * and the custom caption text.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings
{
#pragma warning disable 618, CS1591
	public class ChartCaptionEntity
	{
		public bool IsSystemCaptionShown { get; set; }
		public bool IsCustomCaptionShown { get; set; }
		public string CustomCaption { get; set; }
	}
#pragma warning restore 618, CS1591
}
