using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Resources.Dynamic;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;
using Solrato.Platform20.Control.InstrumentManagement.Mdl;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Control.Positioning;
using Solrato.Platform20.Control.VolumeCalculations;
using Xunit;

namespace Solrato.Tests.InteractiveRun
{
    using MethodBuilderConfiguration = Solrato.Platform20.Control.MethodBuilderModel.MethodBuilderConfiguration;

    /// <summary>
    /// An interactive-run command (055) reads its first inject channel from the row its Series 8
    /// definition (044, through 060's Series8ParameterDefinitions) declares it on.
    /// </summary>
    public class InteractiveRunCommandModelTests
    {
        // The positioning settings views (061, WPF) are not part of an interactive run's model.
        private sealed class NoViews : IViewModelFactories
        {
            public IViewModelFactory<PositioningViewModelContext, IRefreshable> GeneralPositioningSettingsFactory => null;
            public IViewModelFactory<PositioningGroupViewModelContext, IRefreshable> GroupPositioningSettingsFactory => null;
            public IViewModelFactory<PositioningViewModelContext, IRefreshable> GroupPositioningHeaderSettingsFactory => null;
        }

        [Fact]
        public void AnalyteCommandFindsItsInjectChannelParameters()
        {
            // 96 wells, needle rows A-H start at A1..A12 ([RackPos]); wells hold 20 dead to 200 µl.
            var plate = RackDefinitionParser.FromText("[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 H12 1000 1000 0 900 900 C600\n" +
                "[Graphics]\nRA1 H12 1000 1000 0 900 900 C600\n[RackPos]\nRA1 A12\n[Rack]\nName=Plate 96\nType=Sample\n", "PLATE96");
            // The Series 8 method builder configuration as 066's Series8Definition joins it, on the
            // command definitions shipped with the control app (011's system\cmd.ini).
            var commandText = File.ReadAllText(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "system", "cmd.ini"));
            var system = FullSystemConfiguration.FromInstrumentAndOptions(new InstrumentConfiguration("Solrato8K", InstrumentCapabilities.EmptyCapabilities, null,
                new RackConfiguration(null, new[] { plate }), new ChipConfiguration(null, new IChipType[0]),
                new ImmobilizationChemistryConfiguration(Enumerable.Empty<AssayStepTemplate>()), new string[0], new[] { commandText },
                new ToolDefinitions(Enumerable.Empty<ToolData>(), Enumerable.Empty<ToolReport>())), new OptionConfiguration[0]);
            var commands = InstrumentCommandConfigurationReader.FromText(system.CommandDefinitions).Read();
            var groups = new PositioningGroupConfiguration(new MethodBuilderSeries8PositioningGroupRetriever(), new ImmobilizationPositioningGroupRetriever(default));
            var mdl = new InteractiveRunMdlGenerator(new Dictionary<string, string>());
            var configuration = new MethodBuilderConfiguration(new MethodBuilderInstrumentConfiguration(mdl, mdl, mdl, commands,
                new Solrato8SeriesPositioner(), new Series8InjectVolumeCalculator(commands),
                new MdlPrerunner(system.CommandConfiguration, 2, new RackDefinition(), system.RackConfiguration.RackDefinitions),
                Series8ParameterDefinitions.CreateFor8K(commands), groups,
                new CommandFactoryConfiguration(new Series8CommandFactory(groups.MethodBuilderConfiguration), new ImmobilizationCommandFactory(groups.ImmobilizationConfiguration)),
                null, null, SeriesFinder.CreateDefault(), SeriesFinder.CreateDefault(), new CommandType[0], new AssayStepType[0]), system, new NoViews());
            // As 053 opens an interactive run: the method's hotel built from the instrument's racks.
            var method = new Method { DataCollectionRate = 10 };
            method.CreateHotel(system.RackConfiguration.RackDefinitions);
            var run = InteractiveRunModelFactory.Create(method, configuration, system.Capabilities,
                new InteractiveRunInstrumentCallRouter(), null, null, null, null, new NotificationManager(), false);
            run.SelectCycle(0); // as 041's run overlay selects the first cycle

            var analyte = run.AddCommand(CommandType.Analyte);

            // The reads 056's Analyte view model makes; on a row the definition does not use they
            // throw MissingParameterException.
            analyte.InjectFirstChannelModels.CreateDoubleParameter(ParameterIds.Concentration);
            Assert.NotNull(analyte.InjectFirstChannelParameters.GetParameter<InjectPosition>(ParameterIds.Position));
        }
    }
}
