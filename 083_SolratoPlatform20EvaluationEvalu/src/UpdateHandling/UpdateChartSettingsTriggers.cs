/*
 * Shared chart-settings triggers, each key built from a common prefix plus a description.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling
{
	public static class UpdateChartSettingsTriggers
	{
		public const string ChartSettingsTrigger = "ChartSettings - ";

		public static Trigger SensorgramShowBoundariesChanged { get; } =
						new Trigger(ChartSettingsTrigger + "Show Boundaries Changed");

		/// <summary>
		/// The " from model" suffix keeps this key, and therefore this trigger, unequal to the one
		/// above.
		/// </summary>
		public static Trigger SensorgramBoundariesValuesChangedFromBoundaryModel { get; } =
						new Trigger(ChartSettingsTrigger + "Show Boundaries Changed from model");
	}
}
