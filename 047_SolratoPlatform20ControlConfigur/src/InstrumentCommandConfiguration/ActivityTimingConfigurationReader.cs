/*
 * Builds an ActivityTimingConfiguration from INI sources given in priority order, taking all eight
 * values from the "Activity Timing" section. It uses the base class's FindInteger overload that
 * has no default, so a key missing from every source throws IniFileException and no partial
 * configuration is returned.
 */
using System.Collections.Generic;
using System.IO;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration
{
	public class ActivityTimingConfigurationReader : ConfigurationReaderBase 
	{
		public ActivityTimingConfigurationReader(IEnumerable<TextReader> sourcesInPriorityOrder)
			: base(sourcesInPriorityOrder)
		{
		}

		public ActivityTimingConfiguration Read()
		{
		    // Each key fills the constructor parameter at the same position: "Abort" becomes
		    // abortTime, "AbortWithWash" becomes abortWithWashTime, and so on up to
		    // "ChangeBufferPosition". A new timing needs a key here and a parameter in the same
		    // slot.
		    return new ActivityTimingConfiguration(FindInteger("Activity Timing", "Abort"),
		                                             FindInteger("Activity Timing", "AbortWithWash"),
		                                             FindInteger("Activity Timing", "Dock"),
		                                             FindInteger("Activity Timing", "ChangeSolutionsAfterDock"),
		                                             FindInteger("Activity Timing", "Undock"),
		                                             FindInteger("Activity Timing", "SetTemp"),
		                                             FindInteger("Activity Timing", "SetRackTemp"),
		                                             FindInteger("Activity Timing", "ChangeBufferPosition"));
		}
	}
}
