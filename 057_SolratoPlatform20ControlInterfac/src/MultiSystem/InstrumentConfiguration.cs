using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Contains a collection of all the instrument configurations
    /// </summary>
    public sealed class InstrumentConfiguration
    {
        /// <summary>
        /// Constructor of instrument configurations
        /// </summary>
        /// <param name="instrumentType">the instrument type (null not allowed)</param>
        /// <param name="capabilities">the capabilities of the instrument (null not allowed)</param>
        /// <param name="standbyEstimates">estimates for the standby settings</param>
        /// <param name="rackConfiguration">the rack-related configuration</param>
        /// <param name="chipConfiguration">the available chips and their capabilties</param>
        /// <param name="immobilizationChemistryConfiguration">immobilization chemical structure configuration</param>
        /// <param name="compatibleOptions">all options that are compatible with this instrument</param>
        /// <param name="commandConfigurationFileText">all file contents with commands</param>
        /// <param name="toolDefinitions">the instrument tools</param>
        public InstrumentConfiguration(string instrumentType,
                                       InstrumentCapabilities capabilities,
                                       Estimates standbyEstimates,
                                       RackConfiguration rackConfiguration,
                                       ChipConfiguration chipConfiguration,
                                       ImmobilizationChemistryConfiguration immobilizationChemistryConfiguration,
                                       IEnumerable<string> compatibleOptions,
                                       IEnumerable<string> commandConfigurationFileText,
                                       ToolDefinitions toolDefinitions)
        {
            // Type, capabilities, tool definitions and command text are required. The standby
            // estimates, rack, chip and immobilization settings may be null.
            InstrumentType = instrumentType ?? throw new ArgumentNullException(nameof(instrumentType));
            Capabilities = capabilities ?? throw new ArgumentNullException(nameof(capabilities));
            StandbyEstimates = standbyEstimates;
            RackConfiguration = rackConfiguration;
            ChipConfiguration = chipConfiguration;
            ImmobilizationChemistryConfiguration = immobilizationChemistryConfiguration;
            ToolDefinitions = toolDefinitions ?? throw new ArgumentNullException(nameof(toolDefinitions));
            // This sequence is kept exactly as given, not copied. A lazy sequence is enumerated
            // again on every read.
            CommandConfigurationFileText = commandConfigurationFileText ?? throw new ArgumentNullException(nameof(commandConfigurationFileText));

            // The options are copied into a list, so the stored set does not change if the
            // caller's sequence changes later.
            List<string> optionList = compatibleOptions?.ToList();
            if (optionList == null) throw new ArgumentNullException(nameof(compatibleOptions));
            CompatibleOptions = optionList;
        }

        /// <summary>
        /// The type of the instrument
        /// </summary>
        public string InstrumentType { get; }

        /// <summary>
        /// The instrument capabilities
        /// </summary>
        public InstrumentCapabilities Capabilities { get; }

        /// <summary>
        /// The estimates associated with the standby of the instrument
        /// </summary>
        public Estimates StandbyEstimates { get; }

        /// <summary>
        /// The available racks and the instrument related rack configuration
        /// </summary>
        public RackConfiguration RackConfiguration { get; }

        /// <summary>
        /// The available chips
        /// </summary>
        public ChipConfiguration ChipConfiguration { get; }

        /// <summary>
        /// The immobilization configuration entries
        /// </summary>
        public ImmobilizationChemistryConfiguration ImmobilizationChemistryConfiguration { get; }

        /// <summary>
        /// The available tools
        /// </summary>
        public ToolDefinitions ToolDefinitions { get; }

        /// <summary>
        /// The command configuration file content
        /// </summary>
        public IEnumerable<string> CommandConfigurationFileText { get; }
        
        /// <summary>
        /// The options that are compatible with this instrument
        /// </summary>
        public IEnumerable<string> CompatibleOptions { get; }
    }
}
