/*
 * Builds a method with one analysis step and adds commands through CommandFactory with the Series8
 * group retriever. The tests then check the positioning groups and flow path each command gets,
 * and how a positioning settings model judges locked positions. Each test starts from a new
 * Method.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Xunit;

namespace Solrato.Tests.MethodBuilder
{
    /// <summary>
    /// The method builder (060): commands added to a method get their flow path and positioning
    /// groups from the Series8 group rules.
    /// </summary>
    public class MethodBuilderTests
    {
        [Fact]
        public void CommandsGetFlowPathAndPositioningGroupsByCommandType()
        {
            var method = new Method();
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            var retriever = new MethodBuilderSeries8PositioningGroupRetriever();
            // The same list is passed to all four CreateCommand calls.
            var existing = new List<BaseCommand>();

            var analyte1 = CommandFactory.CreateCommand(retriever, method, CommandType.Analyte, "Sample", 1, step, existing);
            var analyte2 = CommandFactory.CreateCommand(retriever, method, CommandType.Analyte, "Sample", 2, step, existing);
            var capture1 = CommandFactory.CreateCommand(retriever, method, CommandType.Capture, "Capture", 3, step, existing);
            var capture2 = CommandFactory.CreateCommand(retriever, method, CommandType.Capture, "Capture", 4, step, existing);

            // The flow path lists the method's flow cells in the same order as UseFlowCells.
            Assert.Equal(method.UseFlowCells, analyte1.FlowPathValue.FlowCellsInOrder);
            // Analyte injections get a group of their own per command, filled from the bottom left.
            Assert.NotSame(analyte1.PositioningGroup, analyte2.PositioningGroup);
            Assert.Equal(PositioningGroupType.Analyte, analyte1.PositioningGroup.GroupType);
            Assert.Equal(PositioningDirection.BottomLeft, analyte1.PositioningGroup.PositioningDirection);
            Assert.False(analyte1.PositioningGroup.PoolingAllowed);
            // Capture commands share one pooled group.
            Assert.Same(capture1.PositioningGroup, capture2.PositioningGroup);
            Assert.Equal("CaptureDefaultGroup", capture1.PositioningGroup.GroupId);
            Assert.True(capture1.PositioningGroup.PoolingAllowed);
            Assert.Equal(PositioningDirection.BottomRight, capture1.PositioningGroup.PositioningDirection);
            // Two analyte groups (one per command) plus the one shared capture group give 3.
            Assert.Equal(3, method.PositioningSettings.Groups.Count);
        }

        [Fact]
        public void LockedRowThatIsNotPlacedYetCountsAsNoDuplicateContent()
        {
            var method = new Method();
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            var analyte = CommandFactory.CreateCommand(new MethodBuilderSeries8PositioningGroupRetriever(), method, CommandType.Analyte, "Sample", 1, step, new List<BaseCommand>());
            // The command is put in the cycle template before the data row is added and the cycle
            // list is built, so the locked positions belong to it.
            step.CycleTemplate.CommandList.Add(analyte);
            step.AddCycleDataRow();
            step.BuildTotalCycleList(true);
            // Locking happens before any positions are placed, so the locked row has no content
            // yet.
            method.LockAllPositions();
            var model = new PositioningSettingsModel(method, new NullPositioningHandler(), new SelectionHandler<HotelPosition>(), NullGroupColorProvider.Instance, false);

            // A locked position without content cannot match another one, so the group must not
            // report two or more locked positions with the same content.
            Assert.False(model.GroupHasTwoOrMoreLockedPositionsWithSameContent(analyte.PositioningGroup));
        }
    }
}
