/*
 * Builds method models in memory and checks the MDL text made from them, along with smaller
 * generator helpers called on their own. Most tests take one path: MethodWithStep creates a method
 * with one analysis step, commands are added to that step, and Mdl expands the cycles, puts every
 * channel on a bottle and runs the Series 1 generator. Lines then splits the text, and the asserts
 * look for whole lines, often only in the part from "MAIN" onward or in the part before it.
 * Commands must be added before Mdl is called, since Mdl builds the cycle lists from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using Solrato.Platform20.Control.MdlGeneration.Commands.Generators;
using Xunit;

namespace Solrato.Tests.MdlGenerationCommands
{
    /// <summary>
    /// A method's commands (method builder model, 036) turned into MDL text by 043's generators.
    /// </summary>
    public class MdlGenerationTests
    {
        /// <summary>
        /// Returns the method together with its analysis step, which is built from the method's own
        /// channel selections. Tests can then add commands to the step and still pass the method to
        /// the generator.
        /// </summary>
        private static (Method method, AssayStep step) MethodWithStep()
        {
            // The hotel gets an empty tray list, so positions come only from the bottles that Mdl
            // assigns.
            var method = new Method { Hotel = new Hotel(new List<PositioningTray>()) };
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            return (method, step);
        }

        /// <summary>
        /// Puts every row of every cycle on a bottle, so no hotel positioning is needed.
        /// </summary>
        private static string Mdl(Method method, Bottle bottle = Bottle.CustomReagent)
        {
            foreach (var step in method.AssaySteps)
            {
                // Runs before the loop below, which walks each step's TotalCycleRunCollection.
                step.BuildTotalCycleList(true);
            }

            // Flattens the steps into cycle instances, and those into per-command cycle data, so
            // every channel of every row is reached.
            foreach (var data in method.AssaySteps.SelectMany(s => s.TotalCycleRunCollection.CycleInstanceList).SelectMany(c => c.CycleDataRow.CommandCycleDataList))
            {
                foreach (var channel in data.PositionRows.SelectMany(r => r.Channels))
                {
                    // Each channel gets its own InjectPosition. With the default CustomReagent it
                    // is written as S1, which is why the APROG calls in the asserts carry S1.
                    channel.SolutionPosition = new InjectPosition(bottle);
                }
            }

            // Combines the main generator with the test command configuration and the default
            // method builder mode settings. The result is one string: the APROG definitions
            // followed by the MAIN section.
            return new Series1MdlGenerator(new MethodBuilderMdlMainGenerator(), TestHelpers.CommandConfiguration(), MdlGenerator.DefaultMethodBuilderModeSettings)
                .GenerateMdl(method, false);
        }

        private static AnalyteCommand AddAnalyte(Method method, AssayStep step)
        {
            // The cast holds because the Analyte command type is requested. The command is added
            // to the step, and a cycle is added too if one is needed.
            var analyte = (AnalyteCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Analyte);
            // These values feed the asserts. Flow rate 30 appears in the SampleHighPerformance
            // line and, together with the contact time, sets the volume of the call.
            analyte.ContactTime = 120;
            analyte.FlowRate = 30;
            analyte.FlowPathValue = new FlowPathValue(1, 2);
            // The method's flow cell lists are replaced on every call, so a test that needs more
            // cells sets them again afterwards. Cells 1 and 2 with reference 1 give DETECTION 2-1.
            method.UseFlowCells = new List<int> { 1, 2 };
            method.ReferenceFlowCells = new List<int> { 1 };
            return analyte;
        }

        /// <summary>
        /// Splitting on both CRLF and LF lets the asserts match whole lines whatever line ending
        /// the generator writes. StringSplitOptions.None keeps empty lines, which do not affect the
        /// Contains checks.
        /// </summary>
        private static string[] Lines(string mdl) => mdl.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

        [Fact]
        public void AnalyteMethod_GivesTheCycleAprogAndItsCallInMain()
        {
            var (method, step) = MethodWithStep();
            AddAnalyte(method, step);

            var lines = Lines(Mdl(method));

            // Step 1 is defined as APROG "Analysis_1", with the analyte's predip, sample and
            // volume as % parameters named after the command.
            Assert.Contains("DEFINE APROG \"Analysis_1\"", lines);
            Assert.Contains("PARAM %predipposAnalyte_1% %sampleposAnalyte_1% %volAnalyte_1%", lines);
            Assert.Contains("FLOWPATH 1,2", lines);
            Assert.Contains("SampleHighPerformance %predipposAnalyte_1% %sampleposAnalyte_1% %volAnalyte_1% 30 60", lines);
            // SkipWhile keeps the lines from "MAIN" to the end, so the detection and call asserts
            // look only at the main section and not at the APROG definitions.
            var main = lines.SkipWhile(l => l != "MAIN").ToList();
            Assert.Contains("DETECTION 2-1", main);
            // Without a predip position the sample position is used for the dip too; 120 s at
            // 30 µl/min is 60 µl.
            Assert.Contains("APROG \"Analysis_1\" S1 S1 60", main);
        }

        [Fact]
        public void VariableContactTime_TakesTheVolumeFromTheCyclesInjectionRow()
        {
            var (method, step) = MethodWithStep();
            var analyte = AddAnalyte(method, step);
            analyte.IsContactTimeVariable = true;
            // Sets the contact time on the injection row of the first cycle's first command data
            // in CycleRunCollection, before Mdl builds the total cycle list. Single throws if the
            // data holds no injection row or more than one.
            step.CycleRunCollection.CycleInstanceList[0].CycleDataRow.CommandCycleDataList[0].PositionRows
                .Single(r => r.PositionRowType == PositionRowType.Injection).ContactTime = 40;

            // The contact time becomes a parameter of the call, and the volume follows it: 40 s at
            // 30 µl/min is 20 µl.
            Assert.Contains("APROG \"Analysis_1\" 40 S1 S1 20", Lines(Mdl(method)));
        }

        [Fact]
        public void ChildStepCycle_IsDetectedOnTheChildsOwnFlowCells()
        {
            var (method, step) = MethodWithStep();
            AddAnalyte(method, step);
            // The child is step 2, so its cycle is called as APROG "Analysis_2". It uses the same
            // channel selections as the parent.
            var child = new AssayStep(method.ChannelSelections, AssayStepType.Analysis, 2, "Child") { Last = true };
            step.AddChildStep(child);
            ((AnalyteCommand)child.AddCommandAndCycleIfNeeded(method, CommandType.Analyte)).FlowPathValue = new FlowPathValue(3, 4);
            method.UseFlowCells = new List<int> { 1, 2, 3, 4 };
            // Reference cells 1 and 3 pair cell 2 with 1 for the parent and cell 4 with 3 for the
            // child.
            method.ReferenceFlowCells = new List<int> { 1, 3 };

            var main = Lines(Mdl(method)).SkipWhile(l => l != "MAIN").ToList();

            // The line just before the child's APROG call must be its own DETECTION line. If the
            // call is missing, FindIndex gives -1, and the index -2 throws instead of failing the
            // assert.
            Assert.Equal("DETECTION 4-3", main[main.FindIndex(l => l.StartsWith("APROG \"Analysis_2\"", StringComparison.Ordinal)) - 1]);
        }

        [Fact]
        public void Detection_PairsOnlyCellsBelowTheNextReferenceRun()
        {
            // References 1 and 3,4: cell 2 is measured against 1, while 3 and 4 stay single.
            var detection = new DetectionBuilder(new List<int> { 1, 3, 4 }, new[] { 1, 2, 3, 4 }, new List<int> { 1, 2, 3, 4 }).BuildData().GenerateDetection();

            // The single cells come first, and the pair 2-1 comes last, all joined by commas.
            Assert.Equal("3,4,2-1", detection);
        }

        [Theory]
        [InlineData(false, true, false)]
        [InlineData(true, false, true)]
        public void AbaFlankingSolutionCell_FollowsTheFlankingSolutionFlag(bool solutionVariable, bool flankingSolutionVariable, bool locked)
        {
            var (method, step) = MethodWithStep();
            var aba = (AbaCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Aba);
            aba.IsSolutionVariable = solutionVariable;
            aba.IsSolutionFlankingVariable = flankingSolutionVariable;
            var data = step.CycleRunCollection.CycleInstanceList[0].CycleDataRow.CommandCycleDataList[0];
            foreach (var row in data.PositionRows)
            {
                foreach (var channel in row.Channels)
                {
                    // Flanking injection rows get Buffer, written S2, and all other rows get
                    // CustomReagent, written S1. This lets the flanking row be picked out by its
                    // position below.
                    channel.SolutionPosition = new InjectPosition(row.PositionRowType == PositionRowType.FlankingInjection ? Bottle.Buffer : Bottle.CustomReagent);
                }
            }

            var table = new MethodMdlDefinePositionHandler();
            // The one-needle ABA generator writes its rows into the define positions table. The
            // control sample sets are empty, so no channel counts as a control.
            new AbaOneNeedleCommandMdlGenerator(null).GenerateDefinePositionsTable(
                new PositionTableGenerationParameters<AbaCommand>(aba, data, "Buffer", new ControlSamples(new string[0], new string[0], new string[0]), false), table);

            // Single requires exactly one table row that holds Position S2, that is, one flanking
            // row.
            var flankingRow = table.FetchAllDefinePositionsValues().Single(r => r.Any(v => v.Header == "Position" && v.Value == "S2"));
            // In both cases the lock is the inverse of the flanking flag, even where the main
            // solution flag is set the other way.
            Assert.Equal(locked, flankingRow.Single(v => v.Header == "Solution").GxpLocked);
        }

        [Theory]
        [InlineData(Bottle.CustomReagent, "S1")]
        [InlineData(Bottle.Buffer, "S2")]
        [InlineData(Bottle.Water, "S3")]
        public void BottlePositions_GetTheirScriptNames(Bottle bottle, string expected)
        {
            Assert.Equal(expected, CommandMdlGenerator.MdlName(new InjectPosition(bottle)));
        }

        [Fact]
        public void BottleWithoutScriptName_IsRejected()
        {
            // NoViablePosition has no script name, so MdlName throws ArgumentException instead of
            // writing an empty name.
            Assert.Throws<ArgumentException>(() => CommandMdlGenerator.MdlName(InjectPosition.NoViablePosition));
        }

        [Theory]
        [InlineData(ConcentrationUnit.M, "M")]
        [InlineData(ConcentrationUnit.ug_per_ml, "ug/ml")]
        [InlineData(ConcentrationUnit.cells_per_ml, "cells/ml")]
        [InlineData(ConcentrationUnit.None, "")]
        public void ConcentrationUnits_AreWrittenInScriptForm(ConcentrationUnit unit, string expected)
        {
            // ConcentrationUnit.None is written as an empty string, not as "None".
            Assert.Equal(expected, CommandMdlGenerator.GetConcentrationUnitAsString(unit));
        }

        [Theory]
        [InlineData("Pos", true, PositionRowType.Injection, MethodRunInjectionControlType.PositiveControl)]
        [InlineData("Neg", true, PositionRowType.Injection, MethodRunInjectionControlType.NegativeControl)]
        // A name in both the positive and the blank set counts as positive.
        [InlineData("Both", true, PositionRowType.Injection, MethodRunInjectionControlType.PositiveControl)]
        [InlineData("Blank", true, PositionRowType.Injection, MethodRunInjectionControlType.BlankControl)]
        [InlineData("Sample", true, PositionRowType.Injection, MethodRunInjectionControlType.None)]
        // Predip rows and unused channels are never marked as controls.
        [InlineData("Pos", true, PositionRowType.Predip, MethodRunInjectionControlType.None)]
        [InlineData("Pos", false, PositionRowType.Injection, MethodRunInjectionControlType.None)]
        public void ControlType_FollowsTheControlSampleNames(string solution, bool used, PositionRowType row, MethodRunInjectionControlType expected)
        {
            // "Both" sits in the positive set and in the blank set, which lets the case data show
            // which set takes precedence.
            var controls = new ControlSamples(new[] { "Pos", "Both" }, new[] { "Neg" }, new[] { "Blank", "Both" });
            // ControlType compares the channel's solution name against the three sets.
            // IsChannelUsed covers the unused-channel case.
            var channel = new CommandChannelCycleData(new AnalyteCommand("Analyte", 1), 1, solution) { IsChannelUsed = used };

            Assert.Equal(expected, controls.ControlType(channel, row));
        }

        [Fact]
        public void WaitCommand_SetsTheDefaultFlowOnlyWhenItComesFirstInTheCycle()
        {
            var (method, step) = MethodWithStep();
            // The first wait is added before the analyte and the second after it, so only the
            // first one comes first in the cycle.
            var wait = (WaitCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Wait);
            wait.FlowPathValue = new FlowPathValue(1, 2);
            AddAnalyte(method, step);
            var waitAfter = (WaitCommand)step.AddCommandAndCycleIfNeeded(method, CommandType.Wait);
            waitAfter.FlowPathValue = new FlowPathValue(1, 2);

            // TakeWhile keeps the lines before "MAIN", which are the APROG definitions.
            var aprog = Lines(Mdl(method)).TakeWhile(l => l != "MAIN").ToList();

            // FLOW 10 must appear exactly once, so the wait after the analyte writes no default
            // flow.
            Assert.Equal(1, aprog.Count(l => l == "FLOW 10"));
            // The default flow must come before the analyte's FLOW 30, which comes from the flow
            // rate set in AddAnalyte. If FLOW 10 is missing, the count check fails first.
            Assert.True(aprog.IndexOf("FLOW 10") < aprog.IndexOf("FLOW 30"));
        }

        [Fact]
        public void WaitCommand_WritesAVariableWaitTimeAsItsParameter()
        {
            var wait = new WaitCommand("Wait", 1) { IsWaitTimeVariable = true };
            // The builder is keyed by the wait's Id, and the same Id names the wait time
            // parameter.
            var aprog = new AprogBuilder(wait.Id);

            // Calls the wait generator directly, with the wait as the only command in the list and
            // null as the last argument.
            new WaitCommandMdlGenerator().GenerateAprog(new AprogGenerationParameters<WaitCommand>(wait, new List<BaseCommand> { wait }, aprog, null));

            // With a variable wait time, the Wait line carries %waittime followed by the Id, in
            // place of a fixed number.
            Assert.Contains("Wait -b %waittime" + wait.Id + "%", Lines(aprog.FetchResultAsString()));
        }
    }
}
