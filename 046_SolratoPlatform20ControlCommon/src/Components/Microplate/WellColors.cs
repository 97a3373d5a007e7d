/*
 * Gives a color for any non-negative index by wrapping around a fixed table of 27 well colors, so
 * index 27 returns the first entry again.
 */
namespace Solrato.Platform20.Control.Common.Components.Microplate
{
	public static class WellColors
	{
		/// <summary>
		/// The order of entries fixes which color each index gets, so reordering changes the color
		/// returned for every index.
		/// </summary>
		private static readonly WellColor[] WellColorsGroups =
		{
			WellColor.AnalyteWellColor,
			WellColor.UserCreated1WellColor,
			WellColor.UserCreated2WellColor,
			WellColor.CarryOverWellColor,
			WellColor.PredipWellColor,
			WellColor.ExtraSample2WellColor,
			WellColor.AbaSolutionWellColor,
			WellColor.MixWithSolutionWellColor,
			WellColor.WashWellColor,
			WellColor.CaptureWellColor,
			WellColor.AbaFlankingSolutionWellColor,
			WellColor.RegenerationWellColor,
			WellColor.SingleCycleKineticsWellColor,
			WellColor.EnhancementWellColor,
			WellColor.ExtraPreparationWellColor1,
			WellColor.ExtraPreparationWellColor2,
			WellColor.ExtraPreparationWellColor3,
			WellColor.ExtraSample1WellColor,
			WellColor.SolventCorrectionWellColor,
			WellColor.MixPositionWellColor,
			WellColor.UserCreated3WellColor,
			WellColor.DefaultWellColor,
			WellColor.GeneralWellColor,
			WellColor.ExtraPreparationWellColor4,
			WellColor.PositiveControlWellColor,
			WellColor.NegativeControlWellColor,
			WellColor.BlankWellColor
		};

		/// <summary>
		/// The remainder keeps the index inside the table: 28 % 27 = 1 gives UserCreated1WellColor.
		/// A negative index leaves a negative remainder and throws IndexOutOfRangeException.
		/// </summary>
		public static WellColor WellColorByIndex(int index) => WellColorsGroups[index % WellColorsGroups.Length];
	}
}
