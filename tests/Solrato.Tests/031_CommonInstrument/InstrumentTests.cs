/*
 * Checks how instrument cycle events become readable text and which events a view lists, and how
 * injection type ids turn into words. It also checks how the chip information view model lays out
 * ligands and immobilization runs per channel and flow cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Instrument;
using Solrato.Platform20.Common.Instrument.CycleEventFormatting;
using Solrato.Platform20.Common.Instrument.Models;
using Solrato.Platform20.Common.Instrument.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.CommonInstrument
{
    /// <summary>
    /// Cycle events as the run views show them: the parsed fields go into the event's text.
    /// </summary>
    public class CycleEventFormatterTests
    {
        /// <summary>
        /// Parameters are split at semicolons, with plate 1 read as left and plate 2 as right. An
        /// unknown event id such as 999 falls back to EV_# followed by the raw parameters.
        /// </summary>
        [Theory]
        [InlineData(33, "PR1A1;ISingleCycleKinetics", new[] { "left plate A1", "Single cycle kinetics" })]
        [InlineData(33, "PR2B3,BUFFER;IAba", new[] { "right plate B3", "Buffer", "A-B-A" })]
        [InlineData(999, "a;b", new[] { "EV_#999 a;b" })]
        public void Format_PutsParsedFieldsIntoTheText(short eventId, string parameters, string[] expectedParts)
        {
            var text = CycleEventFormatter.Format(new CycleEvent { EventId = eventId, EventParameters = parameters }.ToAdapter(), false);

            Assert.All(expectedParts, part => Assert.Contains(part, text));
        }

        [Fact]
        public void Filter_SortsByTimeAndHidesServiceEventsFromCustomers()
        {
            var events = new[]
            {
                new CycleEvent { EventTime = 300, EventId = 35, EventParameters = "" },
                new CycleEvent { EventTime = 100, EventId = 82, EventParameters = "Xdebug" },
                new CycleEvent { EventTime = 200, EventId = 33, EventParameters = "" }
            }.ToAdapter().ToList();

            // Sorting by EventTime gives 82, 33, 35; with the flag false event 82 is left out,
            // with true it is kept in time order.
            Assert.Equal(new short[] { 33, 35 }, CycleEventFilter.Filter(events, false).Select(e => e.EventId));
            Assert.Equal(new short[] { 82, 33, 35 }, CycleEventFilter.Filter(events, true).Select(e => e.EventId));
        }

        /// <summary>
        /// Recognised ids map to set text (Stepwise is dropped, DUAL becomes Dual). An id that is
        /// not recognised is split at each capital, with the later words lower-cased.
        /// </summary>
        [Theory]
        [InlineData("SolventCorrectionStepwise", "Solvent correction")]
        [InlineData("DUAL", "Dual")]
        [InlineData("NotAnInjectionType", "Not an injection type")]
        public void InjectionTypeFormatter_GivesReadableText(string injectId, string expected)
        {
            Assert.Equal(expected, InjectionTypeFormatter.Format(injectId));
        }
    }

    /// <summary>
    /// The chip information dialog lists each channel's flow cells with ligand and immobilization run.
    /// </summary>
    public class ChipInfoTests
    {
        [Fact]
        public void ChipInfoViewModel_ShowsSpotsAndRunsPerFlowCell()
        {
            var run = new Run { RunId = Guid.NewGuid(), Name = "Immobilization 1" };
            var chip = new Chip();
            // A spot with a RunId shows the run's name. The activated-deactivated spot shows
            // Act/deact in place of its ligand and, lacking a RunId, no run. Channel 1 cell 1 has
            // no spot, so both its values are null.
            chip.ChipSpots.Add(new ChipSpot { Spot = new Spot { FlowChannel = 2, FlowCell = 1 }, State = ChipSpotState.Active, LigandName = "IgG", RunId = run.RunId });
            chip.ChipSpots.Add(new ChipSpot { Spot = new Spot { FlowChannel = 1, FlowCell = 2 }, State = ChipSpotState.ActivatedDeactivated, LigandName = "IgG" });

            var viewModel = new ChipInfoViewModel(new ChipInfoModel(chip, new List<Run> { run }));

            Assert.Equal("IgG", viewModel.Channel2FlowCell1Ligand);
            Assert.Equal("Immobilization 1", viewModel.Channel2FlowCell1RunName);
            Assert.Equal("Act/deact", viewModel.Channel1FlowCell2Ligand);
            Assert.Null(viewModel.Channel1FlowCell2RunName);
            Assert.Null(viewModel.Channel1FlowCell1Ligand);
        }
    }
}
