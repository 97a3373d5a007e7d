/*
 * Holds one read-only row of chip information, all set once by the constructor. Weight, level and
 * time are nullable so that missing values can be stored.
 */
using System;
using System.Globalization;

namespace Solrato.Platform20.Common.Instrument.ViewModels
{
	public class ChipInfoItemViewModel
	{
		public string Channel { get; }
		public string FlowCell { get; }
		public string Ligand { get; }
		public int? MolecularWeight { get; }
		public Double? Level { get; }
		public string LevelClipboardContent
		{
			get
			{
				// Uses one decimal in the current culture, so 12.34 gives "12.3"; a null level
				// gives an empty string.
				return Level != null ? (Level.Value.ToString("0.0", CultureInfo.CurrentCulture)) : "";
			}
		}
		public string RunName { get; }
		public DateTime? DateAndTime { get; }
		public ChipInfoItemViewModel(string channel, string flowCell, string ligand, int? molecularWeight, Double? level, string runName, DateTime? dateAndTime)
		{
			Channel = channel;
			FlowCell = flowCell;
			Ligand = ligand;
			MolecularWeight = molecularWeight;
			Level = level;
			RunName = runName;
			DateAndTime = dateAndTime;
		}
	}
}
