/*
 * Builds the method-builder setup for the Series 8 instrument from a full system configuration. A
 * singleton with one entry method reads the command configuration and two settings sections from
 * this assembly's config, then wires generators, positioning groups, command factories,
 * compatibility checkers and helpers into one instrument configuration. Errors met while reading
 * the command configuration are gathered in a shared builder and returned together with the
 * result, so callers get both.
 */
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Resources.Dynamic;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Control.Configuration.AssemblyConfiguration;
using Solrato.Platform20.Control.InstrumentManagement.Mdl;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;
using Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PosSettings;
using Solrato.Platform20.Control.Positioning;
using Solrato.Platform20.Control.VolumeCalculations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Collections.Specialized;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;

namespace Solrato.Platform20.Control.Instruments.Series8
{
  public sealed class Series8Definition : IMethodBuilderInstrumentDefinition
  {
    /// <summary>
    /// Only one instance exists because the constructor is private; callers reach it through this
    /// property.
    /// </summary>
    public static Series8Definition Instance { get; } = new Series8Definition();

    private Series8Definition() { }

    public ErrorsAndResult<MethodBuilderConfiguration> TryCreateConfiguration(FullSystemConfiguration configuration)
    {
      // One builder collects errors from every step that accepts it, here only the command
      // configuration read, and the same builder wraps the final result.
      ErrorBuilder errors = new ErrorBuilder();
      IInstrumentCommandConfiguration commandConfiguration = InstrumentCommandConfigurationHelper.ReadConfiguration(
        configuration, errors);
      // Settings are looked up on the assembly that holds Series8MdlGenerator, so the sections
      // read below come from this assembly's own config.
      AssemblyConfig assemblyConfig = AssemblyConfig.GetConfiguration(Assembly.GetAssembly(typeof(Series8MdlGenerator)));
      NameValueCollection methodBuilder = assemblyConfig.Get<NameValueCollection>("Aprog");
      NameValueCollection interactiveRun = assemblyConfig.Get<NameValueCollection>("AprogInteractiveRun");
      // Each key must map to exactly one value: a key holding several values makes Single throw,
      // and the whole call fails instead of reporting an error.
      Dictionary<string, string> methodBuilderDict = methodBuilder.AllKeys.ToDictionary(s => s, 
        s => methodBuilder.GetValues(s).Single());
      Dictionary<string, string> interactiveRunDict = interactiveRun.AllKeys.ToDictionary(s => s,
        s => interactiveRun.GetValues(s).Single());
      // This generator and the immobilization one passed in below share the command configuration
      // and the Aprog dictionary; only the main generator they wrap differs.
      Series8MdlGenerator methodBuilderGenerator = new Series8MdlGenerator(new MethodBuilderMdlMainGenerator(), 
        commandConfiguration, methodBuilderDict);
      // The two retrievers give separate method-builder and immobilization group settings, which
      // are handed to the matching command factories next.
      PositioningGroupConfiguration groupConfiguration = new PositioningGroupConfiguration(
        new MethodBuilderSeries8PositioningGroupRetriever(),
        new ImmobilizationPositioningGroupRetriever(default(PositioningDirection)));
      CommandFactoryConfiguration commandFactoryConfiguration = new CommandFactoryConfiguration(
        new Series8CommandFactory(groupConfiguration.MethodBuilderConfiguration),
        new ImmobilizationCommandFactory(groupConfiguration.ImmobilizationConfiguration));
      // Six checkers are combined; their limits come from the system capabilities and from the
      // temperature ranges of the command configuration read above.
      AggregateCompatibilityChecker compatibilityChecker = new AggregateCompatibilityChecker(new List<ICompatibilityChecker>
      {
        new DetectionRateCompatibilityChecker(configuration.Capabilities.DataCollectionRates),
        new ImmobilizationFlowPathCompatibilityChecker(configuration.Capabilities.
          FlowSystemCapabilities.ImmobilizationFlowPaths),
        new MethodFlowPathCompatibilityChecker(configuration.Capabilities.FlowSystemCapabilities.FlowPaths),
        new NumberOfTraysCompatibilityChecker(configuration.Capabilities.HotelCapabilities.MaxTraysAllowedInMethod),
        new FlowCellTemperatureCompatibilityChecker(commandConfiguration.TempsConfiguration.TempRange),
        new SampleCompartmentTemperatureCompatibilityChecker(commandConfiguration.TempsConfiguration.TempTrayRange)
      });
      
      // Arguments are positional, so their order must match the constructor's; the two
      // SeriesFinder.CreateDefault calls give two separate instances, and every CommandType and
      // AssayStepType value is passed.
      MethodBuilderInstrumentConfiguration mdlConfiguration = new MethodBuilderInstrumentConfiguration(
        methodBuilderGenerator,
        new Series8MdlGenerator(new ImmobilizationMdlMainGenerator(), commandConfiguration, methodBuilderDict),        
        new InteractiveRunMdlGenerator(interactiveRunDict),
        commandConfiguration,
        new Solrato8SeriesPositioner(),
        new Series8InjectVolumeCalculator(commandConfiguration),
        new MdlPrerunner(configuration.CommandConfiguration, configuration.Capabilities.HotelCapabilities.MaxTraysAllowedInMethod, configuration.RackConfiguration.DefaultReagentRack,
          configuration.RackConfiguration.RackDefinitions), 
        Series8ParameterDefinitions.CreateFor8K(commandConfiguration),
        groupConfiguration,
        commandFactoryConfiguration,
        compatibilityChecker,
        new Series8PlateHelper(),
        SeriesFinder.CreateDefault(),
        SeriesFinder.CreateDefault(),
        EnumExtensions.GetValues<CommandType>(),
        EnumExtensions.GetValues<AssayStepType>()
      );

      return errors.Build(new MethodBuilderConfiguration(mdlConfiguration, configuration,
        Views.Series8ViewModelFactories.Instance));
    }
  }
}
