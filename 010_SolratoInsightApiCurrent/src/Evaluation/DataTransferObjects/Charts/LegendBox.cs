/*
 * Holds a chart's legend title, placement and entries.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts
{
	public class LegendBox
	{
		/// <summary>
		/// Starts with an empty legend list and placement Hidden, so Legends is never null on a new
		/// box.
		/// </summary>
		public LegendBox()
		{
			Legends = new List<Legend>();
			Placement = EnumDataConverter.ToEnumData(LegendBoxPlacement.Hidden);
		}

		public EnumData Placement { get; set; }
		public string Title { get; set; }
		public List<Legend> Legends { get; set; }
	}
}
