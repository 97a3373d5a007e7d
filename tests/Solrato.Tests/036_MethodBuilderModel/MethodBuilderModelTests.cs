/*
 * Tests the method builder model on methods built in code. A method is persisted through
 * PersistHandler and loaded back, then compared step by step. Other tests cover command numbering
 * and positioning groups, the order of method validation checks, step and custom variable
 * validation, position parsing for import, and the inject volume formula. MethodWithStep and
 * InjectionRow set up a single-step method and pick out the injection position row that most tests
 * inspect.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Xunit;

namespace Solrato.Tests.MethodBuilderModel
{
    /// <summary>
    /// The method builder model (036) on methods built here: saving to and loading from the current
    /// entity model, command naming and groups, and the validation rules.
    /// </summary>
    public class MethodBuilderModelTests
    {
        private static (Method method, AssayStep step) MethodWithStep(AssayStepType type)
        {
            var method = new Method();
            // The step receives the method's own channel selections.
            var step = method.AssaySteps.AddStep(method, type, method.ChannelSelections);
            return (method, step);
        }

        /// <summary>
        /// Single throws unless the command's cycle data holds exactly one injection row.
        /// </summary>
        private static ICommandPositionRow InjectionRow(AssayStep step, int cycle = 0, int command = 0) =>
            step.CycleRunCollection.CycleInstanceList[cycle].CycleDataRow.CommandCycleDataList[command]
                .PositionRows.Single(r => r.PositionRowType == PositionRowType.Injection);

        [Fact]
        public void SavedMethodLoadsBackWithItsStepsCommandsAndCycles()
        {
            var (method, step) = MethodWithStep(AssayStepType.Analysis);
            method.RunningBuffer = "HBS-EP";
            // The first command added to an empty step also creates its first cycle. The
            // AddCycleDataRow below adds a second, which is why two cycles are expected after
            // loading.
            var analyte = (AnalyteCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            analyte.ContactTime = 90;
            var wash = (WashCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Wash);
            wash.UseRunningBuffer = true;
            step.AddCycleDataRow();
            InjectionRow(step).Channels.Single(c => c.ChannelNumber == 2).SolutionName = "Ab 10 nM";

            // Round trip: the saved form is loaded straight back into a new model.
            var loaded = PersistHandler.GetMethod(PersistHandler.Persist(method));

            Assert.Equal("HBS-EP", loaded.RunningBuffer);
            var loadedStep = loaded.AssaySteps.Single();
            Assert.Equal(step.Name, loadedStep.Name);
            Assert.Equal(AssayStepType.Analysis, loadedStep.AssayStepType);
            Assert.Equal(new[] { typeof(AnalyteCommand), typeof(WashCommand) }, loadedStep.CycleTemplate.CommandList.Select(c => c.GetType()));
            Assert.Equal(90, loadedStep.CycleTemplate.CommandList[0].ContactTime);
            Assert.True(loadedStep.CycleTemplate.CommandList[1].UseRunningBuffer);
            Assert.Equal(2, loadedStep.CycleRunCollection.Count());
            var row = InjectionRow(loadedStep);
            // Each injection row carries eight channels, one per channel selection.
            Assert.Equal(8, row.Channels.Count);
            Assert.Equal("Ab 10 nM", row.Channels.Single(c => c.ChannelNumber == 2).SolutionName);
            // The cycle data points at the command of the loaded template, not at a copy.
            Assert.Same(loadedStep.CycleTemplate.CommandList[0], loadedStep.CycleRunCollection.First().CycleDataRow.CommandCycleDataList[0].Command);
        }

        [Fact]
        public void LoadedImmobilizationMethodAlwaysHasAFixedTrayTemperature()
        {
            // The loaded method is expected to have a fixed tray temperature even though it was
            // saved unfixed, while the temperature value survives.
            var method = new ImmobilizationMethod { TrayTemperatureFixed = false, TrayTemperature = 20 };

            var loaded = PersistHandler.GetImmobilizationMethod(PersistHandler.Persist(method));

            Assert.True(loaded.TrayTemperatureFixed);
            Assert.Equal(20, loaded.TrayTemperature);
        }

        [Fact]
        public void CommandsOfOneTypeAreNumberedWithinTheirStep()
        {
            var (method, step) = MethodWithStep(AssayStepType.Analysis);
            var first = step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            step.AddCommandAndCycleIfNeeded(method, CommandType.Wash);
            var second = step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);

            // Numbering counts per command type, so the Wash in between does not take an analyte
            // number; ids use underscores where names use spaces.
            Assert.Equal(new[] { "Analyte 1", "Analyte 2" }, new[] { first.Name, second.Name });
            Assert.Equal(new[] { "Analyte_1", "Analyte_2" }, new[] { first.Id, second.Id });
            // Every cycle of the step holds data for every command of the template.
            Assert.Equal(3, step.CycleRunCollection.Single().CycleDataRow.CommandCycleDataList.Count);
        }

        [Theory]
        [InlineData(AssayStepType.Analysis, CommandType.Analyte, PositioningGroupType.Analyte)]
        [InlineData(AssayStepType.Calibration, CommandType.Analyte, PositioningGroupType.AnalyteCalibration)]
        [InlineData(AssayStepType.ChannelNormalization, CommandType.Analyte, PositioningGroupType.AnalyteChannelNormalization)]
        [InlineData(AssayStepType.Analysis, CommandType.CarryOverControl, PositioningGroupType.CarryOver)]
        [InlineData(AssayStepType.SolventCorrection, CommandType.SolventCorrectionClassic, PositioningGroupType.SolventCorrection)]
        [InlineData(AssayStepType.Analysis, CommandType.Aba, PositioningGroupType.AbaSolution)]
        [InlineData(AssayStepType.Analysis, CommandType.Dual, PositioningGroupType.DualB)]
        [InlineData(AssayStepType.Analysis, CommandType.Wait, PositioningGroupType.Default)]
        public void NewCommandGetsThePositioningGroupOfItsTypeAndStep(AssayStepType stepType, CommandType commandType, PositioningGroupType expected)
        {
            var (method, step) = MethodWithStep(stepType);

            var command = step.AddCommandAndCycleIfNeeded(method, commandType);

            Assert.Equal(expected, command.PositioningGroup.GroupType);
            // A dual command holds a part-A command that gets the DualA group while the command
            // itself is DualB.
            if (command is DualCommand dual)
            {
                Assert.Equal(PositioningGroupType.DualA, dual.DualPartACommand.PositioningGroup.GroupType);
            }
        }

        [Theory]
        [InlineData("no steps", "The method does not contain any steps.")]
        [InlineData("no running buffer", "No running buffer has been defined in method definition.")]
        [InlineData("no commands", "The step Analysis 1 does not contain any commands.")]
        [InlineData("no cycles", "The step Analysis 1 does not contain any cycles.")]
        [InlineData("no used channels", "The step Analysis 1 does not contain any used channels.")]
        [InlineData("complete", null)]
        public void MethodValidationReportsTheFirstProblem(string setup, string expectedError)
        {
            var method = new Method();
            if (setup != "no steps")
            {
                // All channels are marked unused only for the "no used channels" case.
                var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections.Select(c => new ChannelSelection(c.ChannelNumber, setup != "no used channels")).ToList());
                if (setup != "no commands")
                {
                    // A Wait command is enough for the complete case.
                    step.AddCommand(method, CommandType.Wait);
                }
                if (setup != "no cycles")
                {
                    step.AddCycleDataRow();
                }
            }
            // The complete case never sets a running buffer and still passes, so a new method
            // already has one; this case clears it.
            if (setup == "no running buffer")
            {
                method.RunningBuffer = string.Empty;
            }

            var result = method.Validate();

            Assert.Equal(expectedError == null, result.MethodOk);
            // With no problem, MethodOk is true and ErrorText is empty, not null.
            Assert.Equal(expectedError ?? string.Empty, result.ErrorText);
        }

        [Fact]
        public void StepWithAVariableSolutionNeedsANameInEveryUsedChannel()
        {
            var (method, step) = MethodWithStep(AssayStepType.Analysis);
            var analyte = step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            // A new analyte's solution is variable, so every used channel of its injection row
            // needs a solution name.
            Assert.True(analyte.IsSolutionVariable);
            var channels = InjectionRow(step).Channels;

            Assert.False(step.Validate());

            foreach (var channel in channels)
            {
                channel.SolutionName = "Sample " + channel.ChannelNumber;
            }
            Assert.True(step.Validate());

            // A channel not in use needs no name.
            channels[3].IsChannelUsed = false;
            channels[3].SolutionName = string.Empty;
            Assert.True(step.Validate());
        }

        [Theory]
        [InlineData("Conc", false)]
        [InlineData(" position ", false)]
        [InlineData("Buffer lot", true)]
        [InlineData("This name is far too long for a variable", false)]
        public void CustomVariableNamesMustBeShortAndNotPredefined(string name, bool valid)
        {
            var command = new AnalyteCommand("Analyte", 1);

            // Predefined names are refused, "Conc" and " position " with its spaces among them, as
            // is an overlong name.
            Assert.Equal(valid, command.ValidateCustomVariable(name, false).IsValid);
        }

        [Fact]
        public void CustomVariableNameMayStandOnlyOnceOnACommand()
        {
            var command = new AnalyteCommand("Analyte", 1);
            command.AddCustomVariable("Lot", VariableValueType.Text);

            // With true, the name already present is accepted; with false, the same name counts as
            // a duplicate. Adding it twice makes the command's variables invalid.
            Assert.True(command.ValidateCustomVariable("Lot", true).IsValid);
            Assert.False(command.ValidateCustomVariable("Lot", false).IsValid);
            command.AddCustomVariable("Lot", VariableValueType.Numeric);
            Assert.False(command.CustomVariablesAreValid());
        }

        [Theory]
        [InlineData("A1", 0, 0, false)]
        [InlineData("c5", 4, 2, false)]
        [InlineData("P24", 23, 15, false)]
        [InlineData("S1", 0, 0, true)]
        [InlineData("ReagentA", 0, 0, true)]
        public void ImportedPositionsAreReadAsPlateWellsOrTheReagentBottle(string text, int row, int column, bool isBottle)
        {
            // Rows run from A to P and columns from 1 to 24, both zero-based, and a lowercase
            // letter is accepted. "S1" and "ReagentA" are read as the bottle, with row and column
            // 0.
            Assert.True(PositionParser.TryParse(text, out var position));

            Assert.Equal(isBottle, position.IsBottle);
            Assert.Equal(row, position.Row);
            Assert.Equal(column, position.Column);
        }

        [Theory]
        [InlineData("")]
        [InlineData("Q1")]
        [InlineData("A25")]
        [InlineData("A1x")]
        public void TextThatIsNoWellIsRefusedOnImport(string text)
        {
            Assert.False(PositionParser.TryParse(text, out _));
            // Parse throws FormatException where TryParse gives false; the empty case passes "?"
            // instead.
            Assert.Throws<System.FormatException>(() => PositionParser.Parse(text == string.Empty ? "?" : text));
        }

        [Fact]
        public void ImportedWellBelongsToOneChannelAndTheBottleToAll()
        {
            var well = PositionParser.Parse("C5");
            var bottle = PositionParser.Parse("Bottle");

            // For well C5, passing true is expected to give channel 3 and false channel 2, while
            // the bottle is used by all eight channels.
            Assert.Equal(new[] { 3 }, Enumerable.Range(1, 8).Where(ch => well.IsUsedByChannelNumber(ch, true)));
            Assert.Equal(new[] { 2 }, Enumerable.Range(1, 8).Where(ch => well.IsUsedByChannelNumber(ch, false)));
            Assert.All(Enumerable.Range(1, 8), ch => Assert.True(bottle.IsUsedByChannelNumber(ch, true)));
        }

        [Fact]
        public void BaseMethodBuilderFeatureHasADisplayText()
        {
            Assert.Equal("Base package", new MethodBuilderFeature(MethodBuilderFeatureValue.Base).ToDisplayString());
        }

        [Theory]
        [InlineData(60, 30, "30")]
        [InlineData(10, 7, "1.167")]
        [InlineData(0, 30, "0")]
        public void InjectVolumeIsContactTimeTimesFlowRatePerMinute(int contactTime, int flowRate, string expected)
        {
            // Volume is contact time in seconds times flow rate per minute divided by 60. For
            // example, 10 × 7 / 60 = 1.1666… is written as "1.167" with invariant formatting.
            Assert.Equal(expected, BaseCommand.CalculateVolumeAsInvariantString(contactTime, flowRate));
        }
    }
}
