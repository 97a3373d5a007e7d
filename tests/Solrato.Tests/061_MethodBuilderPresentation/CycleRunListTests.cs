/*
 * Opens CycleRunListViewModel on in-memory methods and checks the rows and columns it shows. It
 * also checks that dropping a command into another positioning group keeps a group that other
 * commands still refer to. Each test builds its own method with one analysis step.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.CycleRunList;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;
using Xunit;

namespace Solrato.Tests.MethodBuilderPresentation
{
    public class CycleRunListTests
    {
        [Fact]
        public void MethodSavedWithAllChannelsShownOpensWithARowPerUsedChannel()
        {
            var method = new Method();
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            step.AddCycleDataRow();
            step.BuildTotalCycleList(true);
            // The saved setting shows all channels, yet rows are expected only for the channels in
            // use.
            method.CycleRunListSettings.ShowAllChannels = true;

            var list = new CycleRunListViewModel(method, false);

            // Enumerable.Range(1, 8) yields 1 to 8, and Assert.Equal compares the sequences, so
            // there is one row per channel in that order.
            Assert.Equal(Enumerable.Range(1, 8), list.CycleRows.Select(r => r.Channel));
        }

        [Fact]
        public void SavedDepositionVolumeColumnOfTwoSameNamedVariableCommandsIsShownOnce()
        {
            var method = new Method();
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            for (int i = 1; i <= 2; i++)
            {
                // Both commands are named "Elute" (numbered 1 and 2) and have a variable
                // deposition volume, so both match one saved column.
                var command = (InjectAndEluteCommand)CommandFactory.CreateCommand(CommandType.InjectAndElute, "Elute", i);
                command.IsDepositionVolumeVariable = true;
                step.CycleTemplate.CommandList.Add(command);
            }
            method.CycleRunListSettings.ColumnsManuallyChanged = true;
            // The saved settings are marked as manually changed and list a single column for
            // command "Elute" and variable "Deposition volume".
            method.CycleRunListSettings.ShownColumns = new List<ColumnDefinition> { new ColumnDefinition { CommandName = "Elute", VariableName = "Deposition volume" } };

            var list = new CycleRunListViewModel(method, false);

            // Assert.Single with a predicate requires exactly one such column, even though two
            // commands match it.
            Assert.Single(list.Columns, c => c.ColumnKey == "Deposition volume");
        }

        /// <summary>
        /// The theory runs twice: once with the shared group used as an inject-and-elute wash
        /// solution group, and once as an analyte predip mix group.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GroupStillUsedAsPredipMixOrInjectAndEluteGroupStaysWhenAnotherCommandLeavesIt(bool usedByInjectAndElute)
        {
            var method = new Method();
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            var shared = new PositioningGroup("Shared", PositioningGroupType.Analyte);
            var target = new PositioningGroup("Target", PositioningGroupType.Analyte);
            method.PositioningSettings.Groups.AddRange(new[] { shared, target });
            // This command leaves the shared group when it is dropped onto the target.
            var moved = new AnalyteCommand("Sample", 1) { PositioningGroup = shared };
            // This command still refers to the shared group through a property other than
            // PositioningGroup.
            var user = usedByInjectAndElute ? (BaseCommand)new InjectAndEluteCommand("Inject and elute", 2) { WashSolutionGroup = shared }
                : new AnalyteCommand("Sample", 2) { IsMix = true, UsePredipMixSolutionPosition = true, PredipMixSolutionGroup = shared };
            step.CycleTemplate.CommandList.AddRange(new BaseCommand[] { moved, user });
            var handler = new NullPositioningHandler();
            var settings = new PositioningSettingsViewModel(method, handler, false, false);

            // The injection row of the moved command is dropped onto the target group's view
            // model.
            new PositioningGroupViewModel(target, method, handler, settings, false).Drop(new SubgroupViewModel(step, moved, PositionRowType.Injection, settings));

            // The shared group must stay in the method's list because the other command still uses
            // it.
            Assert.Contains(shared, method.PositioningSettings.Groups);
        }
    }
}
