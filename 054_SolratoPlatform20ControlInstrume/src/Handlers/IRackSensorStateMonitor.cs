using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Interface defining monitor for rack's sensor state.
	/// </summary>
	/// <remarks>
	/// Used to monitor SCS while a method is running so that change tray dialog can be shown with proper indication
	///  /// </remarks>
	public interface IRackSensorStateMonitor : IDisposable
	{
		/// <summary>
		/// Gets pending hotel activity regarding sensors state.
		/// </summary>
		/// <param name="trayPosition">Position of the tray being considered.</param>
		/// <param name="requiredReagentRackName">Name of the tray being validated.</param>
		/// <returns>Zero if nothing is needed "RemoveUpperTray" for upper shelf, "RemoveLowerTray" for lower shelf.</returns>
		HotelTrayPendingUserActivities GetPendingChangeRackUserActivities(int trayPosition, string requiredReagentRackName);
	}
}
