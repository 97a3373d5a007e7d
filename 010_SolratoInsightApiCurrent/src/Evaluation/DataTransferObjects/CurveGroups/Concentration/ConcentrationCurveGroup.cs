/*
 * Identifies a concentration curve group by its key and holds the group's multi-thumbnail caption
 * text.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.Concentration
{
	public class ConcentrationCurveGroup
	{
		public string GroupKey { get; set; }
		public string MultiThumbnailCaption { get; set; }
	}
}
