/*
 * Maps a positioning group to a WellColor. ColorFor unwraps the group's type and index, and
 * GetColorForGroup picks either a fixed color for the type or, for sample-like, immobilization and
 * user-created types, a color that cycles with the group index, so successive indexes of one type
 * get different colors.
 */
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
	public static class WellColoring
	{
		public static WellColor ColorFor(PositioningGroup group)
		{
			// A null group, like a missing type or index below, yields the default color.
			if (group == null) return WellColor.DefaultWellColor;
			return GetColorForGroup(group.GroupType, group.GroupIndex);
		}
		
		public static WellColor GetColorForGroup(PositioningGroupType? groupType, int? groupIndex)
		{
			if (groupType == null || groupIndex == null) return WellColor.DefaultWellColor;

			// Types not listed here, including any enum value without a case, fall through to the
			// default color after the switch.
			switch (groupType)
			{
				// Analyte, single-cycle kinetics, ABA solution and ligand groups cycle through
				// three colors by index, starting from the base color passed in.
				case PositioningGroupType.Analyte: return SampleWellColor((int) groupIndex, WellColor.AnalyteWellColor);
				case PositioningGroupType.SingleCycleKinetics: return SampleWellColor((int) groupIndex, WellColor.SingleCycleKineticsWellColor);
				case PositioningGroupType.AbaSolution: return SampleWellColor((int)groupIndex, WellColor.AbaSolutionWellColor);
				case PositioningGroupType.Capture: return WellColor.CaptureWellColor;
				case PositioningGroupType.Enhancement: return WellColor.EnhancementWellColor;
				case PositioningGroupType.General: return WellColor.GeneralWellColor;
				case PositioningGroupType.Regeneration: return WellColor.RegenerationWellColor;
				case PositioningGroupType.Wash: return WellColor.WashWellColor;
				case PositioningGroupType.EmptyMix: return WellColor.MixPositionWellColor;
				case PositioningGroupType.MixWith: return WellColor.MixWithSolutionWellColor;
				case PositioningGroupType.AbaFlankingSolution: return WellColor.AbaFlankingSolutionWellColor;
				case PositioningGroupType.SolventCorrection: return WellColor.SolventCorrectionWellColor;
				case PositioningGroupType.Predip: return WellColor.PredipWellColor;
				case PositioningGroupType.CarryOver: return WellColor.CarryOverWellColor;
				case PositioningGroupType.ImmobilizationInjection: return ImmobilizationSolutionWellColor((int) groupIndex, WellColor.ImmobilizationSolutionWellColor1);
				case PositioningGroupType.Ligand: return SampleWellColor((int) groupIndex, WellColor.AnalyteWellColor);
				case PositioningGroupType.PredipMixSolution: return WellColor.PredipWellColor;
				case PositioningGroupType.UserCreated: return UserDefinedWellColor((int)groupIndex);
			}

			return WellColor.DefaultWellColor;
		}


		/// <summary>
		/// Cycles through twelve colors: remainder 0 keeps the passed base color and 1 to 11 pick
		/// colors 2 to 12, so index 13 gives color 2. A negative index leaves a negative remainder
		/// and also gets the base color.
		/// </summary>
		private static WellColor ImmobilizationSolutionWellColor(int groupIndex, WellColor defaultColor) =>
			(groupIndex % 12) switch
			{
				1 => WellColor.ImmobilizationSolutionWellColor2,
				2 => WellColor.ImmobilizationSolutionWellColor3,
				3 => WellColor.ImmobilizationSolutionWellColor4,
				4 => WellColor.ImmobilizationSolutionWellColor5,
				5 => WellColor.ImmobilizationSolutionWellColor6,
				6 => WellColor.ImmobilizationSolutionWellColor7,
				7 => WellColor.ImmobilizationSolutionWellColor8,
				8 => WellColor.ImmobilizationSolutionWellColor9,
				9 => WellColor.ImmobilizationSolutionWellColor10,
				10 => WellColor.ImmobilizationSolutionWellColor11,
				11 => WellColor.ImmobilizationSolutionWellColor12,
				_ => defaultColor
			};

		/// <summary>
		/// Remainder 0 keeps the type's base color and 1 or 2 pick the extra sample colors; index 4
		/// gives remainder 1 and so ExtraSample1WellColor.
		/// </summary>
		private static WellColor SampleWellColor(int groupIndex, WellColor defaultColor) =>
			(groupIndex % 3) switch
			{
				1 => WellColor.ExtraSample1WellColor,
				2 => WellColor.ExtraSample2WellColor,
				_ => defaultColor
			};

		private static WellColor PolyPartWellColor(int groupIndex) =>
			(groupIndex % 4) switch
			{
				0 => WellColor.GeneralWellColor, //Do first as this is the standard
				1 => WellColor.MixWithSolutionWellColor,
				2 => WellColor.EnhancementWellColor,
				3 => WellColor.PredipWellColor,
				_ => WellColor.DefaultWellColor
			};

		private static WellColor PreparationWellColor(int groupIndex, WellColor defaultColor) =>
			(groupIndex % 5) switch
			{
				1 => WellColor.ExtraPreparationWellColor1,
				2 => WellColor.ExtraPreparationWellColor2,
				3 => WellColor.ExtraPreparationWellColor3,
				4 => WellColor.ExtraPreparationWellColor4,
				_ => defaultColor
			};

		/// <summary>
		/// Indexes 0, 3, 6 and so on give UserCreated1WellColor, as do negative indexes, whose
		/// remainder is -1 or -2; remainders 1 and 2 give colors 2 and 3.
		/// </summary>
		private static WellColor UserDefinedWellColor(int groupIndex) =>
			(groupIndex % 3) switch
			{
				1 => WellColor.UserCreated2WellColor,
				2 => WellColor.UserCreated3WellColor,
				_ => WellColor.UserCreated1WellColor
			};
	}
}
