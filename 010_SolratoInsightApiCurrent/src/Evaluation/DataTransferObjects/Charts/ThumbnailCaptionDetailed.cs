/*
 * Splits a thumbnail caption into named text parts plus two lists of name-value parameters; every
 * part is a string, so numbers arrive as text.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
	public class ThumbnailCaptionDetailed
	{
		public string GroupName { get; set; }
		public string Run { get; set; }
		public string Ligand { get; set; }
		public string Sample { get; set; }
		public string Curve { get; set; }
		public string Temperature { get; set; }
		public List<ThumbnailCaptionParameter> Parameters1 { get; set; }
		public List<ThumbnailCaptionParameter> Parameters2 { get; set; }
	}

	/// <summary>
	/// One caption parameter, with both name and value held as text.
	/// </summary>
	public class ThumbnailCaptionParameter
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}
}
