/*
 * Covers method builder rules: the default flow path for a new capture command, flow path
 * remapping when the number of flow cells shrinks, and checks on dragging rack rows.
 * MethodWithOnePlate builds a method whose hotel holds one tray with two 96-well racks from the
 * same definition, and the repositioning tests place groups on its vials.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater;
using Xunit;

namespace Solrato.Tests.MethodBuilder
{
    public class CaptureAndFlowCellTests
    {
        [Fact]
        public void CaptureAddedAfterACaptureWithoutFlowPathTakesTheFirstFreeCell()
        {
            var method = new Method();
            var step = method.AssaySteps.AddStep(method, AssayStepType.Analysis, method.ChannelSelections);
            var retriever = new MethodBuilderSeries8PositioningGroupRetriever();
            var existing = new List<BaseCommand>();
            // No used cells yet, so the first capture gets no flow path.
            existing.Add(CommandFactory.CreateCommand(retriever, method, CommandType.Capture, "Capture", 1, step, existing));
            // The flow cells are set after the first capture, so the second capture sees used
            // cells 1–4 with cell 1 as reference.
            method.UseFlowCells = new List<int> { 1, 2, 3, 4 };
            method.ReferenceFlowCells = new List<int> { 1 };

            var capture = CommandFactory.CreateCommand(retriever, method, CommandType.Capture, "Capture", 2, step, existing);

            // Cell 1 is a reference cell and the earlier capture holds no flow path, so the first
            // free non-reference cell, 2, is chosen.
            Assert.Equal(new[] { 2 }, capture.FlowPathValue.FlowCellsInOrder);
        }

        [Fact]
        public void CaptureInAMethodWhoseUsedCellsAreAllReferenceCellsGetsNoFlowPath()
        {
            // When every used cell is a reference cell there is nothing to capture on, so the
            // result is null.
            Assert.Null(CommandFactory.CreateCaptureDefaultFlowPathValue(new List<int> { 1, 2 }, new List<int> { 1, 2 }, new List<BaseCommand>()));
        }

        [Fact]
        public void ReducingEightToFourCellsMovesACommandOnTheUpperFourIntoTheNewRange()
        {
            var command = CommandFactory.CreateCommand(CommandType.General, "General", 1);
            command.FlowPathValue = new FlowPathValue(5, 6, 7, 8);

            // Going from eight cells to four, the test expects the flow path on cells 5–8 to
            // become cells 3 and 4.
            MethodBuilderFlowCellHelper.UpdateCommandModelsFlowPath(Enumerable.Range(1, 8), Enumerable.Range(1, 4), new[] { command }, out _);

            Assert.Equal(new[] { 3, 4 }, command.FlowPathValue.FlowCellsInOrder);
        }

        private static Method MethodWithOnePlate()
        {
            var plate = RackDefinitionParser.FromText(
                "[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 H12 1000 1000 0 900 900 C600\n" +
                "[Graphics]\nRA1 H12 1000 1000 0 900 900 C600\n[RackPos]\nRA1 A12\n[Rack]\nName=Plate 96\nType=Sample\n", "PLATE96");
            return new Method { Hotel = new Hotel(new List<PositioningTray> { new PositioningTray(new[] { new Rack(plate), new Rack(plate) }) }) };
        }

        [Fact]
        public void DraggingARowThatNoCommandUsesIsRefusedWithAMessage()
        {
            var handling = new RepositionHandling(MethodWithOnePlate(), new NullPositioningHandler(), false, MultiNeedle.SolratoSeries1Needles);
            var row = new HotelPositionRow(new[] { new HotelPosition(0, 0, 0, 0) });
            var target = new HotelPositionRow(new[] { new HotelPosition(0, 0, 2, 0) });

            // The dragged row sits at rack 0, row 0, column 0. No command uses it, so the request
            // yields exactly one error.
            var result = handling.TryGetRepositioningRequests(new[] { row }, row, target);

            Assert.Equal("One or more positions are not valid", Assert.Single(result.Errors).Message);
        }

        [Fact]
        public void RowsOfDifferentGroupsCannotBeDraggedTogether()
        {
            var method = MethodWithOnePlate();
            var handling = new RepositionHandling(method, new NullPositioningHandler(), false, MultiNeedle.SolratoSeries1Needles);
            var rows = Enumerable.Range(0, 3).Select(r => new HotelPositionRow(new[] { new HotelPosition(0, 0, r, 0) })).ToList();
            method.Hotel.GetVial(rows[0].DefiningPosition).Group = new PositioningGroup("Samples", PositioningGroupType.Analyte);
            method.Hotel.GetVial(rows[1].DefiningPosition).Group = new PositioningGroup("Regeneration", PositioningGroupType.Regeneration);

            // The first two rows belong to different groups (Samples and Regeneration), so they
            // cannot be moved together.
            Assert.False(handling.PositionsCanBeMoved(new[] { rows[0], rows[1] }));
            // An empty row alongside still lets the used one move.
            Assert.True(handling.PositionsCanBeMoved(new[] { rows[0], rows[2] }));
        }
    }
}
