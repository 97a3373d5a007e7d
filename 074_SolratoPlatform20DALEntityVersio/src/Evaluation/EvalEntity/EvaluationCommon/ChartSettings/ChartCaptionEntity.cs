/*
 * Holds whether the system and custom captions are shown, plus the custom caption text.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings
{
	public class ChartCaptionEntity
	{
		public bool IsSystemCaptionShown { get; set; }
		public bool IsCustomCaptionShown { get; set; }
		public string CustomCaption { get; set; }
	}
}
