/*
 * Builds the method builder configuration for Series1 instruments from a full system
 * configuration. TryCreateConfiguration reads instrument command settings and loads the "Aprog"
 * and "AprogInteractiveRun" command tables from an assembly configuration. It then wires MDL
 * generators, positioning group retrievers, command factories, a positioner, a volume calculator,
 * a prerunner, compatibility checkers and helpers into one MethodBuilderInstrumentConfiguration.
 * Problems are gathered in a single ErrorBuilder, which returns them together with the result.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Control.Configuration.AssemblyConfiguration;
using Solrato.Platform20.Control.Instruments.Series1.Views;
using Solrato.Platform20.Control.Instruments.Series1.Positioning.Engine;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.InstrumentManagement.Mdl;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;
using Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility;
using Solrato.Platform20.Control.VolumeCalculations;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using ICompatibilityChecker = Solrato.Platform20.Control.MethodBuilderModel.Interfaces.ICompatibilityChecker;

namespace Solrato.Platform20.Control.Instruments.Series1
{
  public sealed class Series1Definition : IMethodBuilderInstrumentDefinition
  {
    private Series1Definition()
    {
    }
    
    public ErrorsAndResult<MethodBuilderConfiguration> TryCreateConfiguration(FullSystemConfiguration configuration)
    {
      var builder = new ErrorBuilder();
      // Passing builder lets ReadConfiguration record problems there, and they come back with the
      // result from Build.
      var instrumentCommandConfiguration = InstrumentCommandConfigurationHelper.ReadConfiguration(configuration, builder);

      // The configuration is taken from the assembly that contains Series8MdlGenerator.
      var aprogConfig = AssemblyConfig.GetConfiguration(Assembly.GetAssembly(typeof(Series8MdlGenerator)));
      var methodBuilder = aprogConfig.Get<NameValueCollection>("Aprog");
      var interactiveRun = aprogConfig.Get<NameValueCollection>("AprogInteractiveRun");
      
      // Each key must have exactly one value, because Single throws for a key with several.
      var commands = methodBuilder.AllKeys
        .ToDictionary(s => s, s => methodBuilder.GetValues(s).Single());
      var interactiveCommands = interactiveRun.AllKeys
        .ToDictionary(s => s, s => interactiveRun.GetValues(s).Single());

      var solrato1SeriesMdlGenerator = new Series1MdlGenerator(
        new MethodBuilderMdlMainGenerator(),
        instrumentCommandConfiguration,
        commands);

      // This one group configuration feeds the command factories below and is also passed into the
      // instrument configuration.
      var configurations = new PositioningGroupConfiguration(
        new MethodBuilderSeries1PositioningGroupRetriever(),
        new ImmobilizationPositioningGroupRetriever(PositioningDirection.TopLeft));

      var commandFactories = new CommandFactoryConfiguration(
        new Series1CommandFactory(configurations.MethodBuilderConfiguration),
        new ImmobilizationCommandFactory(configurations.ImmobilizationConfiguration));
      
      // InjectAndElute is offered only when the capabilities support it. Every other CommandType
      // is always included.
      var supportedCommandTypes = configuration.Capabilities.IsInjectAndEluteCommandSupported
        ? EnumExtensions.GetValues<CommandType>()
        : EnumExtensions.GetValues<CommandType>().Except(new[] { CommandType.InjectAndElute });

      // Arguments are positional, so their order must match the
      // MethodBuilderInstrumentConfiguration constructor. Series1MdlGenerator handles method
      // builder commands, and Series8MdlGenerator with ImmobilizationMdlMainGenerator reuses the
      // same commands. The aggregate combines seven checkers covering detection rate, both flow
      // path kinds, tray count, both temperatures and command type, each fed from the capabilities
      // or the command configuration.
      var methodBuilderInstrumentConfiguration = new MethodBuilderInstrumentConfiguration(
        solrato1SeriesMdlGenerator,
        new Series8MdlGenerator(new ImmobilizationMdlMainGenerator(), instrumentCommandConfiguration, commands),
        new InteractiveRunMdlGenerator(interactiveCommands),
        instrumentCommandConfiguration,
        new Solrato1SeriesPositioner(configuration.Capabilities.Needles),
        new Series1InjectVolumeCalculator(instrumentCommandConfiguration),
        new MdlPrerunner(
          configuration.CommandConfiguration,
          configuration.Capabilities.HotelCapabilities.MaxTraysAllowedInMethod,
          configuration.RackConfiguration.DefaultReagentRack,
          configuration.RackConfiguration.RackDefinitions),
        Series8ParameterDefinitions.CreateFor8K(instrumentCommandConfiguration),
        configurations,
        commandFactories,
        new AggregateCompatibilityChecker(new List<ICompatibilityChecker>
        {
          new DetectionRateCompatibilityChecker(configuration.Capabilities.DataCollectionRates),
          new ImmobilizationFlowPathCompatibilityChecker(configuration.Capabilities.FlowSystemCapabilities.ImmobilizationFlowPaths),
          new MethodFlowPathCompatibilityChecker(configuration.Capabilities.FlowSystemCapabilities.FlowPaths),
          new NumberOfTraysCompatibilityChecker(configuration.Capabilities.HotelCapabilities.MaxTraysAllowedInMethod),
          new FlowCellTemperatureCompatibilityChecker(instrumentCommandConfiguration.TempsConfiguration.TempRange),
          new SampleCompartmentTemperatureCompatibilityChecker(instrumentCommandConfiguration.TempsConfiguration.TempTrayRange),
          new CommandTypeCompatibilityChecker(configuration.Capabilities.IsInjectAndEluteCommandSupported)
        }),
        new Series1PlateHelper(),
        SeriesFinder.CreateDefault(),
        new AddAllInSameAssayStepToSameSeries(),
        supportedCommandTypes,
        EnumExtensions.GetValues<AssayStepType>());

      // Build pairs the configuration with whatever errors the builder holds.
      return builder.Build(new MethodBuilderConfiguration(
        methodBuilderInstrumentConfiguration,
        configuration,
        Solrato1SeriesViewModelFactories.Instance));
    }
    
    /// <summary>
    /// The constructor is private, so this is the only instance.
    /// </summary>
    public static Series1Definition Instance { get; } = new Series1Definition();
  }
}
