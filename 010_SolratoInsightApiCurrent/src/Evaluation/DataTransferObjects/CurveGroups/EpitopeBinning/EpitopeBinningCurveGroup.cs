/*
 * Pairs a group key with its bin connections; the list has no default and stays null unless
 * assigned.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning
{
	public class EpitopeBinningCurveGroup
	{
		public string GroupKey { get; set; }
		public List<BinConnections> BinConnections { get; set; }
	}
}
