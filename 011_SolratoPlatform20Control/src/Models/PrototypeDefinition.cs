/*
 * Builds a method builder configuration for a prototype instrument out of a full system
 * configuration. It fills in null MDL generators and a null volume calculator, basic positioning
 * and command factory setups, and a compatibility checker over an empty list, with no command or
 * assay step types. The private constructor means the class is used through its single static
 * Instance. Problems found while reading the command configuration are collected in an error
 * builder and returned together with the result.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.InstrumentManagement.Mdl;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;
using Solrato.Platform20.Control.VolumeCalculations;
using Solrato.Platform20.Control.Positioning;
using Solrato.Platform20.Control.Instruments.Series8;
using Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using System.Collections.Generic;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using System.Linq;

namespace Solrato.Platform20.Control.Models
{
    /// <summary>
    /// This is a test client to test various simulator aspects
    /// </summary>
    public sealed class PrototypeDefinition : IMethodBuilderInstrumentDefinition
    {
        /// <summary>
        /// Create an instance of the prototype instrumnet definition
        /// </summary>
        private PrototypeDefinition()
        {
        }

        /// <summary>
        /// Try and create a configuration object from the given software system configuration
        /// </summary>
        public ErrorsAndResult<MethodBuilderConfiguration> TryCreateConfiguration(FullSystemConfiguration configuration)
        {
            // ReadConfiguration records its problems in this builder, and Build at the end returns
            // them alongside the configuration.
            var errorBuilder = new ErrorBuilder();
            var commandConfiguration = InstrumentCommandConfigurationHelper.ReadConfiguration(configuration, errorBuilder);
            // The command configuration read above feeds both this object and
            // Series8ParameterDefinitions.CreateFor8K. The MdlPrerunner instead takes
            // configuration.CommandConfiguration straight from the system configuration. Each
            // SeriesFinder.CreateDefault call creates a separate finder.
            var mdlComponent = new MethodBuilderInstrumentConfiguration(
                NullMdlGenerator.Instance,
                NullMdlGenerator.Instance,
                NullMdlGenerator.Instance,
                commandConfiguration,
                new SimplePositioning(configuration.Capabilities.Needles),
                NullVolumeCalculator.Instance,
                new MdlPrerunner(configuration.CommandConfiguration,
                    configuration.Capabilities.HotelCapabilities.MaxTraysAllowedInMethod,
                    configuration.RackConfiguration.DefaultReagentRack,
                    configuration.RackConfiguration.RackDefinitions), 
                Series8ParameterDefinitions.CreateFor8K(commandConfiguration),
                PositioningGroupConfiguration.BasicConfiguration,
                CommandFactoryConfiguration.BasicConfiguration,
                new AggregateCompatibilityChecker(new List<ICompatibilityChecker>()),
                new Series8PlateHelper(), SeriesFinder.CreateDefault(), SeriesFinder.CreateDefault(), Enumerable.Empty<CommandType>(), Enumerable.Empty<AssayStepType>());

            // The configuration object is always constructed, and it is handed to Build together
            // with whatever errors were recorded.
            return errorBuilder.Build<MethodBuilderConfiguration>(new MethodBuilderConfiguration(mdlComponent, configuration, new NullViewModelFactories()));
        }
        
        /// <summary>
        /// The instance to use
        /// </summary>
        public static PrototypeDefinition Instance { get; } = new PrototypeDefinition();
    }
}
