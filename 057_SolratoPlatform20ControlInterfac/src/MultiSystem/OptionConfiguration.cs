using System;
using System.Linq;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Configuration added to a system by an installed option (racks, chips, commands, tools, etc.)
    /// </summary>
    public sealed class OptionConfiguration
    {
        /// <summary>
        /// Name used to represent the system with no options installed
        /// </summary>
        public const string NoOptionName = "";

        /// <summary>
        /// Gets the empty configuration, i.e. N/A
        /// </summary>
        public static OptionConfiguration EmptyConfiguration { get; } = new(
            NoOptionName,
            new RackConfiguration(null, Enumerable.Empty<Common.Positioning.RackPositions.RackDefinition>()),
            new ChipConfiguration(null, Enumerable.Empty<IChipType>()),
            null,
            string.Empty,
            ToolDefinitions.Empty);
        
        /// <summary>
        /// Creates a new instance of <see cref="OptionConfiguration"/>
        /// </summary>
        /// <param name="name">Name of this option</param>
        /// <param name="rackConfiguration">Configuration of the racks added by this option</param>
        /// <param name="chipConfiguration">Configuration of usable chips added by this option</param>
        /// <param name="standbyConsumptionEstimates">Consumption estimates for this option</param>
        /// <param name="configurationFileText">The contents of a command configuration file</param>
        /// <param name="toolDefinitions">The tools required by this option</param>
        public OptionConfiguration(string name,
            RackConfiguration rackConfiguration,
            ChipConfiguration chipConfiguration,
            Estimates standbyConsumptionEstimates,
            string configurationFileText,
            ToolDefinitions toolDefinitions)
        {
            // Only the standby estimates may be null. A null there means the option contributes
            // none, and merging then falls through to the next source.
            Name = name ?? throw new ArgumentNullException(nameof(name));
            RackConfiguration = rackConfiguration ?? throw new ArgumentNullException(nameof(rackConfiguration));
            ChipConfiguration = chipConfiguration ?? throw new ArgumentNullException(nameof(chipConfiguration));
            StandbyConsumptionEstimates = standbyConsumptionEstimates;
            // Empty text is allowed, as in EmptyConfiguration; null is not, because the text is
            // later read with a StringReader.
            ConfigurationFileText = configurationFileText ?? throw new ArgumentNullException(nameof(configurationFileText));
            ToolDefinitions = toolDefinitions ?? throw new ArgumentNullException(nameof(toolDefinitions));
        }

        /// <summary>
        /// Gets the name of the option
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the rack configuration added by this option
        /// </summary>
        public RackConfiguration RackConfiguration { get; }

        /// <summary>
        /// Gets the flow cell configuration added by this option
        /// </summary>
        public ChipConfiguration ChipConfiguration { get; }

        /// <summary>
        /// Gets the standby rates used by this option
        /// </summary>
        public Estimates StandbyConsumptionEstimates { get; }

        /// <summary>
        /// Gets the contents of a command configuration file
        /// </summary>
        public string ConfigurationFileText { get; }

        /// <summary>
        /// Gets the tools used by this option (if any)
        /// </summary>
        public ToolDefinitions ToolDefinitions { get; }
    }
}
