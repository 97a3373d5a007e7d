/*
 * Covers shared control helpers that turn instruments, positions and commands into what the views
 * show. Instrument types map to a needle family only when they all belong to one family. Groups
 * and vials map to well colors and tooltip text. A rack parsed from definition text becomes plate
 * rows with a state for each well. A command-tie view model applies a drag move according to its
 * callback's answer. Small private classes at the end supply the metadata, callback, command
 * provider and commands these tests need, returning fixed or empty values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.ControlCommon
{
    public class ControlCommonTests
    {
        [Theory]
        [InlineData(new[] { InstrumentType.Solrato8K, InstrumentType.Solrato8KPlus }, InstrumentTypeFamily.Solrato8Needle)]
        [InlineData(new[] { InstrumentType.Solrato1K, InstrumentType.Solrato1SPlus }, InstrumentTypeFamily.Solrato1Needle)]
        [InlineData(new[] { InstrumentType.Solrato8K, InstrumentType.Solrato1KPlus }, InstrumentTypeFamily.None)]
        [InlineData(new[] { InstrumentType.SolratoT200 }, InstrumentTypeFamily.None)]
        public void InstrumentTypes_GiveTheirNeedleFamilyOrNone(InstrumentType[] types, InstrumentTypeFamily expected)
        {
            // A mix of families, or a type in neither family, gives None.
            Assert.Equal(expected, types.ToInstrumentTypeFamily());
        }

        [Fact]
        public void InstrumentTypeSettings_AllIncluded_SpanBothFamiliesInFixedOrder()
        {
            var settings = InstrumentTypeSettings.CreateWithAllInstrumentTypesIncluded();

            // With every type included, both families are present, and each family lists its
            // included types in the order shown.
            Assert.True(settings.IsMultipleInstrumentFamilies);
            // compared as text: Mono sees arrays of a byte-backed enum as byte arrays
            Assert.Equal("Solrato1SPlus,Solrato1KPlus,Solrato1K",
                string.Join(",", settings.IncludedInstrumentTypes(InstrumentTypeFamily.Solrato1Needle)));
            Assert.Equal("Solrato8KPlus,Solrato8K",
                string.Join(",", settings.IncludedInstrumentTypes(InstrumentTypeFamily.Solrato8Needle)));
        }

        [Theory]
        [InlineData(PositioningGroupType.Analyte, 4, WellColor.ExtraSample1WellColor)]
        [InlineData(PositioningGroupType.ImmobilizationInjection, 13, WellColor.ImmobilizationSolutionWellColor2)]
        [InlineData(PositioningGroupType.UserCreated, 5, WellColor.UserCreated3WellColor)]
        [InlineData(PositioningGroupType.EmptyMix, 0, WellColor.MixPositionWellColor)]
        [InlineData(PositioningGroupType.ImmobilizationWash, 0, WellColor.DefaultWellColor)]
        public void GroupColor_FollowsTypeAndIndex(PositioningGroupType type, int index, WellColor expected)
        {
            // The color depends on both type and index: analyte index 4 and immobilization
            // injection index 13 pick particular colors, and user-created index 5 picks a user
            // color. At index 0, the empty-mix and immobilization-wash types give the mix color
            // and the default color.
            Assert.Equal(expected, WellColoring.ColorFor(new PositioningGroup("g", type) { GroupIndex = index }));
        }

        [Fact]
        public void ToolTip_ListsSolutionUsedValuesAndVolume()
        {
            var vial = new PositioningVial("HSA", PositionRowType.Injection,
                    new[] { new PositioningVialVariable("Lot", "7", 0), new PositioningVialVariable("Empty", "", 0) }, true)
                .WithConcentration(new PositioningValue<double?>(2.5));
            var nl = System.Environment.NewLine;

            // The tooltip lists the solution, then the concentration, then each variable that has
            // a value, with the empty variable left out; the volume and its unit come last.
            Assert.Equal("Solution: HSA" + nl + "Concentration: 2.5" + nl + "Lot: 7" + nl + "Volume: 120 µl",
                ContentToolTip.Create(vial, 120, "µl"));
            // An empty vial gets no tooltip at all: null, not an empty string.
            Assert.Null(ContentToolTip.Create(new EmptyPositioningVial(), 120, "µl"));
        }

        /// <summary>
        /// A rack definition built from section text under the name PLATE96; the assertions below
        /// read it as 12 rows of 8 wells.
        /// </summary>
        private static readonly RackDefinition Plate96 = RackDefinitionParser.FromText(
            "[Wells]\nC600=20,200\n[PhysicalWells]\nRA1 H12 1000 1000 0 900 900 C600\n" +
            "[Graphics]\nRA1 H12 1000 1000 0 900 900 C600\n[RackPos]\nRA1 A12\n[Rack]\nName=Plate 96\nType=Sample\n", "PLATE96");

        [Theory]
        [InlineData(VialStateExclusion.IncludeAllStates, VialState.Locked)]
        [InlineData(VialStateExclusion.ExcludeLocking, VialState.Used)]
        public void PlateFromRack_GivesNeedleRowsWithVialStates(VialStateExclusion exclusion, VialState lockedShownAs)
        {
            var rack = new Rack(Plate96);
            var excluded = rack.Vials.First(v => v.Row == 1 && v.Column == 0);
            // One well is marked excluded and another locked and booked, so that each state
            // mapping can be read back.
            excluded.IsExcluded = true;
            var locked = rack.Vials.First(v => v.Row == 2 && v.Column == 0);
            locked.IsLocked = locked.IsBooked = true;

            // With 8 needles the plate is grouped into needle rows; the assertions expect 12 rows
            // of 8 wells each.
            var groups = new PlateVialFactory(new Metadata(), new MultiNeedle(8, 900), exclusion)
                .FromRack(rack, new RackPosition(0, 1)).ToList();

            var rows = groups.SelectMany(g => g.Rows).ToList();
            Assert.Equal(12, rows.Count);
            Assert.All(rows, r => Assert.Equal(8, r.Vials.Count()));
            var wells = rows.SelectMany(r => r.Vials).ToDictionary(w => w.VialPosition.Position);
            // The excluded well shows as Excluded in both cases. The locked well shows as Locked
            // with IncludeAllStates and as Used when locking is excluded.
            Assert.Equal(VialState.Excluded, wells[excluded.Position].State);
            Assert.Equal(lockedShownAs, wells[locked.Position].State);
            Assert.Equal(VialState.NotUsed, wells[new VialPosition(0, 0)].State);
            // The well position combines the rack position 0,1 given to FromRack with the well's
            // own row and column.
            Assert.Equal(new HotelPosition(0, 1, 0, 0), wells[new VialPosition(0, 0)].VialPosition);
        }

        [Theory]
        [InlineData(true, "b", "c", "a")]
        [InlineData(false, "a", "b", "c")]
        public void CommandTie_MoveAppliesOnlyWhatTheOwnerAccepts(bool accepted, params string[] expectedOrder)
        {
            var provider = new Provider("a", "b", "c");
            var view = new FlowPathWith2FlowCellsViewModel(new List<CommandTypeViewModel>(), provider, true, false, false, new Callback(accepted));

            // Moves "a" from index 0 to 2 through the callback. An accepted move gives b, c, a,
            // and a refused move leaves a, b, c.
            view.Move(0, 2, provider.TieCommands[0]);

            Assert.Equal(expectedOrder, view.Commands.Select(c => c.Command.TypeName));
            // In both cases the dragged command ends up selected.
            Assert.True(view.Commands.Single(c => c.Command.TypeName == "a").Command.IsSelected);
        }

        /// <summary>
        /// Metadata that gives no tooltip, the default color and false for every flag.
        /// </summary>
        private sealed class Metadata : IWellMetadataRetriever
        {
            public string GetTooltip(Vial vial) => null;
            public WellColor GetColor(Vial vial, RackPosition rackPosition) => WellColor.DefaultWellColor;
            public bool IsGxpLocked(Vial vial) => false;
            public bool IsMix(Vial vial) => false;
            public bool IsReturnPosition(Vial vial) => false;
        }

        /// <summary>
        /// A callback whose CommandMoved answer is fixed at construction; every flow cell counts as
        /// in use and none as a reference.
        /// </summary>
        private sealed class Callback : IFlowPathViewModelCallback
        {
            private readonly bool _accept;
            public Callback(bool accept) => _accept = accept;
            public bool IsFlowCellInUse(int flowCellNumber) => true;
            public bool IsFlowCellRef(int flowCellNumber) => false;
            public bool CommandMoved(int fromIndex, int toIndex) => _accept;
        }

        /// <summary>
        /// A provider whose MoveCommand reorders its own collection, so an applied move changes the
        /// order.
        /// </summary>
        private sealed class Provider : ITieCommandsProvider
        {
            public Provider(params string[] names) =>
                TieCommands = new ObservableCollection<TieCommand>(names.Select(n => new TieCommand(new Command(n))));
            public ObservableCollection<TieCommand> TieCommands { get; }
            public void MoveCommand(int fromIndex, int toIndex) => TieCommands.Move(fromIndex, toIndex);
        }

        /// <summary>
        /// A command with a type name that can be selected and moved; its other members return
        /// defaults.
        /// </summary>
        private sealed class Command : ITieCommand
        {
            public Command(string name) => TypeName = name;
            public string TypeName { get; }
            public bool IsSelected { get; set; }
            public bool IsMovable { get; set; } = true;
            public IReadOnlyParameterViewModel NameViewModel => null;
            public int RowSpan { get; set; }
            public string CornerRadius { get; set; }
            public int Opacity { get; set; }
            public bool HasErrors => false;
            public void TriggerHasErrorUpdate() { }
            public bool HasWarningsOnly => false;
            public string ErrorInformation => null;
            public ICommandCommentViewModel CommandCommentViewModel => null;
            public bool IsLocked => false;
            public bool IsLockable => false;
            public List<CommandFlowPathIndicatorViewModel> CommandFlowPathIndicatorViewModels => null;
            public ICommand RemoveCommand => null;
            public ICommand CopyCommand => null;
            public bool IsRemoveAvailable { get; set; }
            public bool IsCopyAvailable { get; set; }
            public void RefreshCommandName() { }
            public void RefreshFlowPaths() { }
            public string State { get; set; }
            public bool IsStarted { get; set; }
            public double Progress { get; set; }
        }
    }
}
