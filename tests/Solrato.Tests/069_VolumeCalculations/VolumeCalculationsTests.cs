/*
 * Exercises the inject volume calculators on commands built through the method model. Each test
 * builds a method whose command configuration wrapper holds the configuration and a Series1
 * calculator, adds one Analysis step and then commands to it, and asks a command to build the
 * positioning row for one position row type. Expected volumes are contact time in seconds times
 * flow rate in µl/min divided by 60, plus overhead values from the test configuration, traced
 * beside each assertion. The S1 tests instead build the total cycle list and let the method sum
 * the S bottle draw itself.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;
using Solrato.Platform20.Control.VolumeCalculations;
using Solrato.Platform20.Control.VolumeCalculations.Calculators;
using Xunit;

namespace Solrato.Tests.VolumeCalculations
{
    /// <summary>
    /// The volume calculators (069) on commands built with the method builder model (036), with the
    /// command configuration read from a cmd.ini text as the program reads it.
    /// </summary>
    public class VolumeCalculationsTests
    {
        /// <summary>
        /// Builds the shared fixture; the calculator returned here is the same instance placed in
        /// the method's wrapper, so direct calls and calls made through the method use one
        /// calculator.
        /// </summary>
        private static (Method method, AssayStep step, IInjectVolumeCalculator calculator) MethodWithStep()
        {
            var configuration = TestHelpers.CommandConfiguration();
            var calculator = new Series1InjectVolumeCalculator(configuration);
            var method = new Method();
            method.InstrumentCommandConfigurationWrapper = new InstrumentCommandConfigurationWrapper
            {
                InstrumentCommandConfiguration = configuration,
                VolumeCalculator = calculator
            };
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            return (method, step, calculator);
        }

        /// <summary>
        /// Picks command data by index in a cycle's data row; indexes follow the order commands
        /// were added, and the cycle defaults to the first cycle instance.
        /// </summary>
        private static CommandCycleData CycleData(AssayStep step, int command, int cycle = 0) =>
            step.CycleRunCollection.CycleInstanceList[cycle].CycleDataRow.CommandCycleDataList[command];

        /// <summary>
        /// Single throws when the data has no row of the given type or more than one, so a test
        /// must ask only for row types its command produces.
        /// </summary>
        private static double RowVolume(Method method, IInjectVolumeCalculator calculator, CommandCycleData data, PositionRowType type)
        {
            var row = data.PositionRows.Single(r => r.PositionRowType == type);
            // The command builds its own positioning row from the cycle data, the chosen row and
            // the calculator; only the resulting volume is returned, as a double.
            return data.Command.CreatePositioningRow(method, new CommandVolumeCalculationParameters(data, row), calculator).Volume.DoubleValue;
        }

        [Fact]
        public void PositioningRowVolume_IsContactTimeTimesFlowRatePlusOverheads()
        {
            var (method, step, calculator) = MethodWithStep();
            // The cast relies on AddCommandAndCycleIfNeeded returning the command it created for
            // the requested type.
            var analyte = (AnalyteCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            analyte.ContactTime = 120;
            analyte.FlowRate = 30;

            // 120 s at 30 µl/min = 60, plus injection overhead 10 and, with no predip position, predip 5.
            Assert.Equal(75, RowVolume(method, calculator, CycleData(step, 0), PositionRowType.Injection), 6);
        }

        [Fact]
        public void VariableContactTimeAndFlowRate_AreTakenFromTheCycleRow()
        {
            var (method, step, calculator) = MethodWithStep();
            var analyte = (AnalyteCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            // Low sample consumption selects its own overhead, 2 in the expected sum, in place of
            // the normal injection overhead 10.
            analyte.InjectionType = InjectionType.LowSampleConsumption;
            // With both flags set, contact time and flow rate must come from the cycle's injection
            // row; the command's own values are never set here, so only the row values 60 and 10
            // can give 12.
            analyte.IsContactTimeVariable = true;
            analyte.IsFlowRateVariable = true;
            var row = CycleData(step, 0).PositionRows.Single(r => r.PositionRowType == PositionRowType.Injection);
            row.ContactTime = 60;
            row.FlowRate = 10;

            // 60 s at 10 = 10, plus the low sample consumption overhead 2.
            Assert.Equal(12, RowVolume(method, calculator, CycleData(step, 0), PositionRowType.Injection), 6);
        }

        [Fact]
        public void PredipPosition_TakesThePredipOverheadAwayFromTheInjectionRow()
        {
            var (method, step, calculator) = MethodWithStep();
            var analyte = (AnalyteCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            analyte.ContactTime = 120;
            analyte.FlowRate = 30;
            analyte.UsePredipPosition = true;
            // Refreshing rebuilds the cycle instances so the first command data gains the Predip
            // row that RowVolume looks up.
            step.RefreshCycleInstances(method.ChannelSelections);

            var data = CycleData(step, 0);
            // The injection row keeps 60 + 10 = 70 while the predip 5 moves to its own row, so
            // both rows together still give the 75 of the case without a predip position.
            Assert.Equal(70, RowVolume(method, calculator, data, PositionRowType.Injection), 6);
            Assert.Equal(5, RowVolume(method, calculator, data, PositionRowType.Predip), 6);
        }

        [Theory]
        // Mix total: 60 + mix-position overhead 6 + injection 10 + predip 5 = 81.
        [InlineData(PositionRowType.MixPosition, 81)]
        // The injection solution gives 75 % of the mix plus the mix sample overhead 4.
        [InlineData(PositionRowType.Injection, 81 * 0.75 + 4)]
        // The mix solution gives 25 % of the mix plus the mix-with overhead 3.
        [InlineData(PositionRowType.MixSolution, 81 * 0.25 + 3)]
        public void MixedAnalyte_SplitsTheMixedVolumeByMixFraction(PositionRowType type, double expected)
        {
            var (method, step, calculator) = MethodWithStep();
            var analyte = (AnalyteCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            analyte.ContactTime = 120;
            analyte.FlowRate = 30;
            analyte.IsMix = true;
            // Mix fraction is a percentage taken by the mix solution; the injection solution
            // supplies the remaining 75 %.
            analyte.MixFraction = 25;
            // Refreshing adds the MixPosition and MixSolution rows that a mixed analyte needs.
            step.RefreshCycleInstances(method.ChannelSelections);

            // Compared to six decimal places; the injection case is 81 * 0.75 + 4 = 64.75 and the
            // mix solution case 81 * 0.25 + 3 = 23.25.
            Assert.Equal(expected, RowVolume(method, calculator, CycleData(step, 0), type), 6);
        }

        [Fact]
        public void MethodS1Volume_SumsTheSPositionRowsAddsTheDeadVolumeAndRoundsUp()
        {
            var (method, step, _) = MethodWithStep();
            var analyte = (AnalyteCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            analyte.ContactTime = 120;
            analyte.FlowRate = 30;
            var wash = (WashCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Wash);
            wash.ContactTime = 30;
            wash.FlowRate = 10;
            // A second cycle data row makes the step run two cycles, which doubles the analyte
            // draw in the expected sum.
            step.AddCycleDataRow();
            step.BuildTotalCycleList(true);
            foreach (var cycle in step.TotalCycleRunCollection.CycleInstanceList)
            {
                // Only the analyte rows draw from the S bottle.
                foreach (var data in cycle.CycleDataRow.CommandCycleDataList)
                {
                    foreach (var row in data.PositionRows)
                    {
                        // Only the first channel of each row gets a position; the expected 65 per
                        // cycle counts contact volume 60 and predip 5 but not the injection
                        // overhead 10.
                        row.Channels[0].SolutionPosition = new InjectPosition(data.Command is AnalyteCommand ? Bottle.CustomReagent : Bottle.Buffer);
                    }
                }
            }

            // Two cycles of (60 + 5) = 130, plus dead volume 20 = 150, already a multiple of 10.
            Assert.Equal(150, method.S1Volume());
            // The cycle list is not rebuilt before the next assertion, so the new contact time has
            // to reach S1Volume through the command itself; 121 s at 30 µl/min gives 60.5.
            analyte.ContactTime = 121;
            // 2 * (60.5 + 5) + 20 = 151, rounded up to 160.
            Assert.Equal(160, method.S1Volume());
        }

        [Fact]
        public void MethodS1Volume_IsZeroWhenNothingDrawsFromTheSBottle()
        {
            var (method, step, _) = MethodWithStep();
            step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            step.BuildTotalCycleList(true);
            // Every position row of the first command in the first cycle points at the buffer
            // bottle, so no row draws from the S bottle.
            foreach (var row in step.TotalCycleRunCollection.CycleInstanceList[0].CycleDataRow.CommandCycleDataList[0].PositionRows)
            {
                row.Channels[0].SolutionPosition = new InjectPosition(Bottle.Buffer);
            }

            // No dead volume for an unused S bottle.
            Assert.Equal(0, method.S1Volume());
        }

        [Fact]
        public void WashRow_UsesTheWashOverheadWithoutPredip()
        {
            var (method, step, calculator) = MethodWithStep();
            var wash = (WashCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Wash);
            wash.ContactTime = 30;
            wash.FlowRate = 10;

            // 30 s at 10 = 5, plus wash overhead 8.
            Assert.Equal(13, RowVolume(method, calculator, CycleData(step, 0), PositionRowType.Injection), 6);
        }

        [Fact]
        public void NonMixImmobilizationInjectWithoutPredipPosition_AddsTheLigandPredipOverhead()
        {
            // Ligand overheads: predip 7, injection 3; the mix sample predip overhead is 2.
            var configuration = new ImmobilizationCommandConfiguration(new InjectConfiguration("0", "0"), new InjectConfiguration("7", "3"),
                new MixCommandConfiguration(new InjectConfiguration("2", "0", "0", "0", "0"), null, null, null), null, null, null, null, null);
            // The second constructor argument is passed as null.
            var calculator = new InjectImmobilizationVolumeCalculator(configuration, null);
            var command = new InjectImmobilizationCommand("Ligand", 1, CommandTypeImmobilization.LigandInject, FlowPathSelection.FlowCell1) { ContactTime = 120, FlowRate = 30 };
            // A bare injection row with no channels; the parameters below also pass null in place
            // of cycle data.
            var row = new CommandPositionRow { PositionRowType = PositionRowType.Injection };

            // 120 s at 30 µl/min = 60, plus the ligand injection overhead 3 and, with no predip position, the ligand predip 7.
            Assert.Equal(70, calculator.UsedVolume(new CommandVolumeCalculationParameters<InjectImmobilizationCommand>(command, null, row)), 6);
        }
    }
}
