/*
 * Kinds of debug setting: a plain boolean (0) or a loaded tray (1).
 */
namespace InstrumentSimulator.Model
{
	public enum DebugSettingType
	{
		Boolean = 0,
		LoadedTray = 1,
	}
}
