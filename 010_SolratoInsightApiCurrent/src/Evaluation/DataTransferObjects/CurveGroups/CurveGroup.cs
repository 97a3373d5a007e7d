/*
 * Holds a group key and the group's charts; the constructor creates the chart list empty, so it is
 * never null on a new instance.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups
{
	public class CurveGroup
	{
		public CurveGroup()
		{
			Charts = new List<Chart>();
		}

		public string GroupKey { get; set; }
		public List<Chart> Charts { get; set; }
	}
}
