/*
 * Base for curve injection events: on construction it copies recognised metadata items of the
 * InjectionData into its typed properties, then exposes the data and a trigger time. The trigger
 * id comes from the curve slot, while the base receives the injection's own client data slot. Two
 * helpers map metadata text to the control type and concentration unit enums.
 */
using Solrato.Platform20.Control.MethodRun.Metadata;
using Solrato.Platform20.Control.MethodRun.Utils;
using System;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class CurveInjectionDataEventArgs : InjectionBaseEventArgs, ITimeTriggeredEvent
	{
		public InjectionData InjectionData
		{
			get;
			private set;
		}

		public int TriggerId => CurveClientDataSlot.SlotId;

		public float TrigTime
		{
			// Trigger time is the dissociation end time when set, else the stop time when set,
			// else start time plus 2; for example no end or stop time and StartTime 30 gives 32.
			get
			{
				if (InjectionData.DissociationEndTime.HasValue)
				{
					float? dissociationEndTime = InjectionData.DissociationEndTime;
					return dissociationEndTime.HasValue ? dissociationEndTime.GetValueOrDefault() : 2f;
				}
				if (InjectionData.StopTime.HasValue)
				{
					float? stopTime = InjectionData.StopTime;
					return stopTime.HasValue ? stopTime.GetValueOrDefault() : 2f;
				}
				return InjectionData.StartTime + 2f;
			}
		}

		/// <summary>
		/// Case-insensitive match; null or unknown text gives None, and for example
		/// "negativecontrol" maps to NegativeControl.
		/// </summary>
		internal static MethodRunInjectionControlType ConvertStringToMethodRunInjectionControlType(string text)
		{
			if (text == null)
			{
				return MethodRunInjectionControlType.None;
			}
			if (text.Equals("PositiveControl", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunInjectionControlType.PositiveControl;
			}
			if (text.Equals("NegativeControl", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunInjectionControlType.NegativeControl;
			}
			if (text.Equals("BlankControl", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunInjectionControlType.BlankControl;
			}
			return MethodRunInjectionControlType.None;
		}

		/// <summary>
		/// For each known key that TryExtractValue finds, writes its value into the matching
		/// InjectionData property; absent keys leave properties as they were. Dilution, Conc and MW
		/// also set their Used flag, and several keys copy the item's lock state.
		/// </summary>
		internal static void TransferPredefinedMetaData(InjectionData id)
		{
			MetadataItem metadataItem;
			if (id.TryExtractValue("Dilution", out metadataItem))
			{
				id.IsDilutionUsed = true;
				id.Dilution = (float?)metadataItem.NumericValueOrNull;
				id.IsDilutionLocked = metadataItem.IsLocked;
			}
			if (id.TryExtractValue("Conc", out metadataItem))
			{
				id.IsConcentrationUsed = true;
				id.Concentration = (float?)metadataItem.NumericValueOrNull;
				id.IsConcentrationLocked = metadataItem.IsLocked;
			}
			if (id.TryExtractValue("ContactTime", out metadataItem))
			{
				// ContactTime, DissTime and MixFraction are cast to int?, truncating any fraction
				// toward zero, so 12.7 gives 12.
				id.ContactTime = (int?)metadataItem.NumericValueOrNull;
			}
			if (id.TryExtractValue("DissTime", out metadataItem))
			{
				id.DissociationTime = (int?)metadataItem.NumericValueOrNull;
			}
			if (id.TryExtractValue("MixSolution", out metadataItem))
			{
				id.MixSolution = metadataItem.TextValueOrNull;
				id.IsMixSolutionLocked = metadataItem.IsLocked;
			}
			if (id.TryExtractValue("MixFraction", out metadataItem))
			{
				id.MixFraction = (int?)metadataItem.NumericValueOrNull;
			}
			if (id.TryExtractValue("MW", out metadataItem))
			{
				id.IsMolecularWeightUsed = true;
				id.MolecularWeight = (float?)metadataItem.NumericValueOrNull;
				id.IsMolecularWeightLocked = metadataItem.IsLocked;
			}
			// PlateId is copied only when the item is not null, and its lock state is not
			// recorded.
			if (id.TryExtractValue("PlateId", out metadataItem) && !metadataItem.IsNull)
			{
				id.PlateId = metadataItem.TextValue;
			}
			if (id.TryExtractValue("ControlType", out metadataItem))
			{
				// Reads TextValue rather than TextValueOrNull; unmatched text gives ControlType
				// None.
				id.ControlType = ConvertStringToMethodRunInjectionControlType(metadataItem.TextValue);
				id.IsControlTypeLocked = metadataItem.IsLocked;
			}
			if (id.TryExtractValue("Solution", out metadataItem))
			{
				id.Solution = metadataItem.TextValueOrNull;
				id.IsSolutionLocked = metadataItem.IsLocked;
			}
			if (id.TryExtractValue("ConcUnit", out metadataItem))
			{
				// The unit text goes straight to the converter; no lock state is copied for it.
				id.ConcentrationUnit = ConvertStringToMethodRunConcentrationUnit(metadataItem.TextValue);
			}
		}

		/// <summary>
		/// Matches unit text case-insensitively, e.g. "UG/ML" gives ug_per_ml; anything unlisted
		/// gives None.
		/// </summary>
		internal static MethodRunConcentrationUnit ConvertStringToMethodRunConcentrationUnit(string text)
		{
			if (text.Equals("uM", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.uM;
			}
			if (text.Equals("ug/ml", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.ug_per_ml;
			}
			if (text.Equals("g/l", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.g_per_l;
			}
			if (text.Equals("ng/ml", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.ng_per_ml;
			}
			if (text.Equals("mM", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.mM;
			}
			if (text.Equals("nM", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.nM;
			}
			if (text.Equals("mg/ml", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.mg_per_ml;
			}
			if (text.Equals("M", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.M;
			}
			if (text.Equals("pM", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.pM;
			}
			if (text.Equals("pg/ml", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.pg_per_ml;
			}
			if (text.Equals("Unit", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.Unit;
			}
			if (text.Equals("Percent", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.Percent;
			}
			if (text.Equals("vp/ml", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.vp_per_ml;
			}
			if (text.Equals("cells/ml", StringComparison.OrdinalIgnoreCase))
			{
				return MethodRunConcentrationUnit.cells_per_ml;
			}
			return MethodRunConcentrationUnit.None;
		}

		/// <summary>
		/// Metadata is transferred into the passed InjectionData before it is stored, so the
		/// caller's object is modified.
		/// </summary>
		internal CurveInjectionDataEventArgs(ClientDataSlot clientCurveDataSlot, InjectionData theInjectionData)
			: base(clientCurveDataSlot, theInjectionData.ClientInjectionDataSlot)
		{
			TransferPredefinedMetaData(theInjectionData);
			InjectionData = theInjectionData;
		}

		/// <summary>
		/// Delegates to InjectionData's text, formatted with the invariant culture.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}", InjectionData);
		}
	}
}
