/*
 * Pairs an integer key with legend text and an RGB color string.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
	public class Legend
	{
		public int Key { get; set; }
		public string Text { get; set; }
		public string ColorRgb { get; set; }
	}
}
