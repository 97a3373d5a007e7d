using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.CycleRunList;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList;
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
            // Builds the cycle list before the saved setting is read.
            step.BuildTotalCycleList(true);
            method.CycleRunListSettings.ShowAllChannels = true;

            var list = new CycleRunListViewModel(method, false);

            // With all channels shown, the single cycle row expands to one row per channel, 1 to
            // 8.
            Assert.Equal(Enumerable.Range(1, 8), list.CycleRows.Select(r => r.Channel));
        }

        [Fact]
        public void SavedDepositionVolumeColumnOfTwoSameNamedVariableCommandsIsShownOnce()
        {
            var method = new Method();
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            // Two commands with the same name, each with a variable deposition volume.
            for (int i = 1; i <= 2; i++)
            {
                var command = (InjectAndEluteCommand)CommandFactory.CreateCommand(CommandType.InjectAndElute, "Elute", i);
                command.IsDepositionVolumeVariable = true;
                step.CycleTemplate.CommandList.Add(command);
            }
            // Saved columns are used only when they were manually changed.
            method.CycleRunListSettings.ColumnsManuallyChanged = true;
            method.CycleRunListSettings.ShownColumns = new List<ColumnDefinition> { new ColumnDefinition { CommandName = "Elute", VariableName = "Deposition volume" } };

            var list = new CycleRunListViewModel(method, false);

            // Both commands share the same column key, so the column appears once rather than once
            // per command.
            Assert.Single(list.Columns, c => c.ColumnKey == "Deposition volume");
        }
    }
}
