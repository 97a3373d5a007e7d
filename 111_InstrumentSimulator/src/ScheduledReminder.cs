/*
 * Kinds of scheduled reminder; AllAlerts is its own value, 3.
 */
namespace InstrumentSimulator
{
	internal enum ScheduledReminder
	{
		Desorb = 0,
		DesorbAndSanitize = 1,
		Service = 2,
		AllAlerts = 3
	}
}
