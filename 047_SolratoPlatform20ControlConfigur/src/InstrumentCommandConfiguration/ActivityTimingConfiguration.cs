/*
 * Holds eight integer timings, one for each instrument activity such as abort, dock, undock and
 * the temperature settings. ActivityTimingConfigurationReader fills it from the "Activity Timing"
 * section, and the private setters keep the values fixed after construction.
 */
namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class ActivityTimingConfiguration
	{
		public int AbortTime { get; private set; }
		public int AbortWithWashTime { get; private set; }
		public int DockTime { get; private set; }
		public int ChangeSolutionsAfterDockTime { get; private set; }
		public int UndockTime { get; private set; }
		public int SetTempTime { get; private set; }
		public int SetRackTempTime { get; private set; }
		public int ChangeBufferPositionTime { get; private set; }

		/// <summary>
		/// All eight parameters are plain ints, so a caller that swaps two still compiles; the
		/// reader passes them in exactly this order.
		/// </summary>
		public ActivityTimingConfiguration(int abortTime, int abortWithWashTime, int dockTime, int changeSolutionsAfterDockTime, int undockTime, int setTempTime, int setRackTempTime, int changeBufferPositionTime)
		{
			AbortTime = abortTime;
			AbortWithWashTime = abortWithWashTime;
			DockTime = dockTime;
			ChangeSolutionsAfterDockTime = changeSolutionsAfterDockTime;
			UndockTime = undockTime;
			SetTempTime = setTempTime;
			SetRackTempTime = setRackTempTime;
			ChangeBufferPositionTime = changeBufferPositionTime;
		}
	}
}
