/*
 * Describes one link between two bin numbers, with its direction and weight carried as EnumData.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.EpitopeBinning
{
	public class BinConnections
	{
		public int FromBinNumber { get; set; }
		public int ToBinNumber { get; set; }

		public EnumData BinDirection { get; set; }
		public EnumData BinWeight { get; set; }
	}
}
