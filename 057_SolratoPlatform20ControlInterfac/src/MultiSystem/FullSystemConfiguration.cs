using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.ConfigTextFile;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// This class is a complete model of a system, including all hardware specs, options and software
    /// configurations (tools, command sets, etc.)
    /// </summary>
    public sealed class FullSystemConfiguration
    {
        /// <summary>
        /// Creates a new instance of <see cref="FullSystemConfiguration"/>
        /// </summary>
        /// <param name="instrumentKey">Key used to identify the instrument and options</param>
        /// <param name="capabilities">Instrument capabilities</param>
        /// <param name="rackConfiguration">Configuration of the racks on the instrument</param>
        /// <param name="chipConfiguration">Configuration of usable chips on the instrument</param>
        /// <param name="immobilizationChemistryConfiguration">Immobilization chemistries supported on this
        /// instrument</param>
        /// <param name="standbyConsumptionEstimates">Consumption estimates for this instrument</param>
        /// <param name="activityTimingConfiguration">How much time various instrument activities take</param>
        /// <param name="commandConfiguration">Commands supported by this instrument</param>
        /// <param name="toolDefinitions">Software tools used by this instrument</param>
        /// <param name="commandDefinitions">The commands used by this instrument</param>
        public FullSystemConfiguration(InstrumentDescriptor instrumentKey,
            InstrumentCapabilities capabilities,
            RackConfiguration rackConfiguration,
            ChipConfiguration chipConfiguration,
            ImmobilizationChemistryConfiguration immobilizationChemistryConfiguration,
            Estimates standbyConsumptionEstimates,
            ActivityTimingConfiguration activityTimingConfiguration,
            CommandManager commandConfiguration,
            ToolDefinitions toolDefinitions,
            IEnumerable<string> commandDefinitions)
        {
            // The descriptor is the only argument not checked for null, so a copy made with a null
            // descriptor fails only later, when a property such as InstrumentType reads through
            // it.
            InstrumentKey = instrumentKey;
            Capabilities = capabilities ?? throw new ArgumentNullException(nameof(capabilities));
            RackConfiguration = rackConfiguration ?? throw new ArgumentNullException(nameof(rackConfiguration));
            ChipConfiguration = chipConfiguration ?? throw new ArgumentNullException(nameof(chipConfiguration));
            ImmobilizationChemistryConfiguration =
                immobilizationChemistryConfiguration ??
                throw new ArgumentNullException(nameof(immobilizationChemistryConfiguration));
            StandbyConsumptionEstimates =
                standbyConsumptionEstimates ?? throw new ArgumentNullException(nameof(standbyConsumptionEstimates));
            ActivityTimingConfiguration =
                activityTimingConfiguration ?? throw new ArgumentNullException(nameof(activityTimingConfiguration));
            CommandConfiguration = commandConfiguration ?? throw new ArgumentNullException(nameof(commandConfiguration));
            ToolDefinitions = toolDefinitions ?? throw new ArgumentNullException(nameof(toolDefinitions));
            
            // The sequence is materialized once, so a lazy or single-pass enumerable passed in is
            // read here and never again; a null argument is still rejected after the other checks.
            var commandDefinitionsList = commandDefinitions?.ToList();
            if (commandDefinitionsList == null)
            {
                throw new ArgumentNullException(nameof(commandDefinitions));
            }
            CommandDefinitions = commandDefinitionsList;
        }
        
        /// <summary>
        /// Gets an instrument descriptor which identifies this instance
        /// </summary>
        public InstrumentDescriptor InstrumentKey { get; }
        
        /// <summary>
        /// Gets the type of the instrument, e.g. 3000, 4000, T200-LA, etc.
        /// </summary>
        public string InstrumentType => InstrumentKey.InstrumentType;
        
        /// <summary>
        /// Gets the type of the instrument as an enum
        /// </summary>
        public InstrumentType InstrumentTypeEnum => InstrumentKey.InstrumentTypeEnum;
        
        /// <summary>
        /// Gets the options enabled on this instrument (can be none)
        /// </summary>
        public IEnumerable<string> Options => InstrumentKey.Options;

        /// <summary>
        /// Gets the capabilities of the instrument 
        /// </summary>
        public InstrumentCapabilities Capabilities { get; }

        /// <summary>
        /// Gets the configuration of the racks on the instrument
        /// </summary>
        public RackConfiguration RackConfiguration { get; }

        /// <summary>
        /// Gets the configuration of usable flow cells on the instrument
        /// </summary>
        public ChipConfiguration ChipConfiguration { get; }

        /// <summary>
        /// Gets the immobilization chemistries supported by the instrument
        /// </summary>
        public ImmobilizationChemistryConfiguration ImmobilizationChemistryConfiguration { get; }

        /// <summary>
        /// Gets the standby consumption estimates for the instrument
        /// </summary>
        public Estimates StandbyConsumptionEstimates { get; }

        /// <summary>
        /// How much time various activities take on the system 
        /// </summary>
        public ActivityTimingConfiguration ActivityTimingConfiguration { get; }

        /// <summary>
        /// Gets the command configuration for the instrument
        /// </summary>
        public CommandManager CommandConfiguration { get; }
        
        /// <summary>
        /// Gets the tools used by this instrument
        /// </summary>
        public ToolDefinitions ToolDefinitions { get; }

        /// <summary>
        /// Configuration data for the device communication processes
        /// </summary>
        public IEnumerable<string> CommandDefinitions { get; }

        /// <summary>
        /// Creates a copy of this instance with a different instrument descriptor
        /// </summary>
        /// <param name="descriptor">The instrument descriptor which should be used in this instance
        /// </param>
        /// <returns>An updated copy of this <see cref="FullSystemConfiguration"/></returns>
        public FullSystemConfiguration WithNewInstrumentDescriptor(InstrumentDescriptor descriptor)
        {
            // Every component except the descriptor is shared with this instance rather than
            // rebuilt, so both configurations refer to the same command manager, tools and racks.
            return new(
                descriptor,
                Capabilities,
                RackConfiguration,
                ChipConfiguration,
                ImmobilizationChemistryConfiguration,
                StandbyConsumptionEstimates,
                ActivityTimingConfiguration,
                CommandConfiguration,
                ToolDefinitions,
                CommandDefinitions);
        }
        
        /// <summary>
        /// Builds the combined setup of a base instrument plus its options. Throws
        /// ArgumentException when any option name is not in the instrument's compatible list
        /// (compared ignoring case). optionConfigurations is enumerated several times, so it should
        /// be a stable collection rather than a one-shot query.
        /// </summary>
        public static FullSystemConfiguration FromInstrumentAndOptions(
            InstrumentConfiguration instrumentConfiguration,
            IEnumerable<OptionConfiguration> optionConfigurations)
        {
            AssertAllOptionsAreCompatible(instrumentConfiguration, optionConfigurations);
            var instrumentDescriptor = new InstrumentDescriptor(
                instrumentConfiguration.InstrumentType,
                optionConfigurations.Select(opt => opt.Name));

            // The instrument's own rack set is appended after every option's set, so the merge
            // sees the options first and the base last.
            var rackConfiguration = RackConfiguration.Merge(
                optionConfigurations.Select(opt => opt.RackConfiguration).Append(
                    instrumentConfiguration.RackConfiguration));

            var chipConfiguration = ChipConfiguration.Merge(
                optionConfigurations.Select(opt => opt.ChipConfiguration).Append(
                    instrumentConfiguration.ChipConfiguration));

            // Immobilization chemistries come only from the base instrument; options cannot add or
            // change them.
            var immobilizationChemistryConfiguration = instrumentConfiguration.ImmobilizationChemistryConfiguration;

            var commandManager = new CommandManager();

            // Priority order is base instrument first, then options in the order given. This list
            // feeds command loading, the timing section and the command definitions passed to the
            // new instance, so its order matters in all three places.
            var codeConfigurationsInOrderOfPriority = instrumentConfiguration
                .CommandConfigurationFileText.Concat(optionConfigurations
                    .Select(opt => opt.ConfigurationFileText)).ToList();

            // Each file's definitions are added in priority order before the manager is finalized
            // once; adding after finalization is not done here.
            foreach (var fileContents in codeConfigurationsInOrderOfPriority)
            {
                using var s = new StringReader(fileContents);
                commandManager.AddCommandDefinitions(s);
            }
            
            // Finalization runs after all files have been added, so validation sees the complete
            // command set rather than one file at a time.
            commandManager.FinalizeAndValidateDefinition();
            
            // Ini files allow section to be duplicated across multiple different files.
            // Constructing an aggregate section here allows us to separate reading code from caring
            // about what file the outcome is from.
            var sectionParser = new HierarchicalTextParser(new AggregateSectionText(
                Enumerable.Reverse(codeConfigurationsInOrderOfPriority).Select(f =>
                    HierarchicalTextIO.ReadIniFormat(":", new StringReader(f))))).GetReaderForSection(
                "Activity Timing");


            // Each timing entry falls back to 0 when no file defines it. The section reader was
            // built from the list in reversed order, lowest priority first, so how a key present
            // in several files is resolved depends on that order.
            var activityTimingConfiguration = new ActivityTimingConfiguration(
                sectionParser.Read<int>("Abort", 0),
                sectionParser.Read<int>("AbortWithWash", 0),
                sectionParser.Read<int>("Dock", 0),
                sectionParser.Read<int>("ChangeSolutionsAfterDock", 0),
                sectionParser.Read<int>("Undock", 0),
                sectionParser.Read<int>("SetTemp", 0),
                sectionParser.Read<int>("SetRackTemp", 0),
                sectionParser.Read<int>("ChangeBufferPosition", 0));
            
            // Lists come with the highest priority at the start, but we want them at the end so
            // we can give files with higher priority higher priority to executing as well.
            codeConfigurationsInOrderOfPriority.Reverse();

            // Tools are merged as base first, then options last-to-first, which is the reverse of
            // the order used for the command files.
            var toolDefinitions = ToolDefinitions.Merge(optionConfigurations.Reverse()
                .Select(opt => opt.ToolDefinitions).Prepend(instrumentConfiguration.ToolDefinitions));

            // Takes the first non-null estimate: the first option that supplies one wins, then the
            // base instrument. With none supplied, an empty Estimates instance is used, so this
            // value is never null.
            var standbyRates = optionConfigurations
                .Select(opt => opt.StandbyConsumptionEstimates)
                .Append(instrumentConfiguration.StandbyEstimates)
                .FirstOrDefault(estimate => estimate != null) ?? new Estimates();

            // The command definitions are passed in reversed order, lowest priority first, because
            // of the in-place Reverse above.
            return new FullSystemConfiguration(instrumentDescriptor,
                instrumentConfiguration.Capabilities,
                rackConfiguration,
                chipConfiguration,
                immobilizationChemistryConfiguration,
                standbyRates,
                activityTimingConfiguration,
                commandManager,
                toolDefinitions,
                codeConfigurationsInOrderOfPriority);
        }

        /// <summary>
        /// Every unsupported option name is collected before throwing, so the message lists all of
        /// them at once, e.g. "Options [A, B] is not supported by instrument".
        /// </summary>
        private static void AssertAllOptionsAreCompatible(InstrumentConfiguration instrumentConfiguration,
            IEnumerable<OptionConfiguration> optionConfigurations)
        {
            var invalidOptions = optionConfigurations
                .Select(opt => opt.Name).Where(opt =>
                    !instrumentConfiguration.CompatibleOptions.Contains(opt,
                        StringComparer.OrdinalIgnoreCase)).ToList();
            if (invalidOptions.Count > 0)
            {
                throw new ArgumentException("Options [" +
                                            string.Join(", ", invalidOptions) +
                                            "] is not supported by instrument");
            }
        }
    }

    /// <summary>
    /// Stores a set of <see cref="FullSystemConfiguration"/> instances, with associated instrument keys.
    /// </summary>
    public sealed class FullSystemConfigurations
    {
        /// <summary>
        /// Builds a new instance from a set of configurations
        /// </summary>
        /// <param name="configurations">System configurations to be stored</param>
        public FullSystemConfigurations(IEnumerable<FullSystemConfiguration> configurations)
        {
            // ToDictionary throws when two configurations share an equal InstrumentKey, so each
            // instrument and option combination may appear only once. Lookups rely on
            // InstrumentDescriptor equality.
            Configurations = configurations.ToDictionary(cfg => cfg.InstrumentKey);
        }

        private Dictionary<InstrumentDescriptor, FullSystemConfiguration> Configurations
        {
            get;
        }

        /// <summary>
        /// Returns whether the given instrument and option configuration is available
        /// </summary>
        /// <param name="instrument">The instrument type and options which are required</param>
        /// <returns>True if a configuration for this instrument is available</returns>
        public bool HasConfiguration(InstrumentDescriptor instrument)
        {
            return Configurations.ContainsKey(instrument);
        }

        /// <summary>
        /// Attempts to get the configuration for a given instrument and options.
        /// </summary>
        /// <param name="instrument">The instrument key to retrieve the configuration for</param>
        /// <param name="configuration">The configuration associated with the instrument</param>
        /// <returns>True if a configuration for the instrument/options exists, false otherwise</returns>
        public bool TryGetConfiguration(InstrumentDescriptor instrument,
            out FullSystemConfiguration configuration)
        {
            return Configurations.TryGetValue(instrument, out configuration);
        }
        
        /// <summary>
        /// Gets the configuration for a given instrument and options.
        /// </summary>
        /// <param name="instrument">The instrument key to retrieve the configuration for</param>
        /// <exception cref="ArgumentOutOfRangeException">If the given instrument and options have no
        /// configuration</exception>
        /// <returns>The configuration associated with the instrument</returns>
        public FullSystemConfiguration GetConfiguration(InstrumentDescriptor instrument)
        {
            if (TryGetConfiguration(instrument, out var config))
            {
                return config;
            }

            throw new ArgumentOutOfRangeException(nameof(instrument), FormattableString.Invariant(
                $"Did not find configuration for instrument {instrument}"));
        }

        /// <summary>
        /// Gets the configuration for a given instrument type without any options.
        /// </summary>
        /// <remarks>
        /// We store lists of setups with and without options installed, so this can be used to get the
        /// standard setup instead.
        /// 
        /// This method does not consider the instrument type string, so if we eventually end up with multiple
        /// hardware configurations of an instrument (for example, a salt resistant version of an
        /// instrument), it will break.
        /// </remarks>
        /// <param name="instrumentType">The instrument type to retrieve setup for</param>
        public FullSystemConfiguration GetConfigurationWithoutOptions(InstrumentType instrumentType)
        {
            // First throws InvalidOperationException when no option-free configuration exists for
            // the type. When several exist, dictionary enumeration order decides which one is
            // returned.
            return Configurations.First(c =>
                c.Key.InstrumentTypeEnum == instrumentType && !c.Key
                    .Options.Any()).Value;
        }

        /// <summary>
        /// Gets the keys of all available instrument configurations
        /// </summary>
        public IEnumerable<InstrumentDescriptor> AvailableInstrumentKeys => Configurations.Keys;

        /// <summary>
        /// Returns the collection of available instrument configurations.
        /// </summary>
        public IEnumerable<FullSystemConfiguration> AvailableConfigurations => Configurations.Values;

        /// <summary>
        /// Returns a lookup from instrument to x, where x is derived from a lambda
        /// </summary>
        /// <param name="selector">Derives the value for each configuration</param>
        /// <typeparam name="T">The type of each value in the lookup</typeparam>
        /// <returns>A read-only dictionary from instrument key to the derived values</returns>
        public IReadOnlyDictionary<InstrumentDescriptor, T> GetLookup<T>(Func<FullSystemConfiguration, T> selector)
        {
            // Throws if the selector throws for any configuration. The keys are the same set as
            // AvailableInstrumentKeys.
            return AvailableConfigurations.ToDictionary(cfg => cfg.InstrumentKey, selector);
        }
    }
}
