/*
 * Holds a curve's list of measurement ranges, which stays null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves
{
	public class MeasurementRangeProperties
	{
		public List<MeasurementRange> MeasurementRanges { get; set; }
	}
}
