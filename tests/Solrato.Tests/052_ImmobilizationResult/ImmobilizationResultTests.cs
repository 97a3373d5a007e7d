/*
 * Writes three result rows into a run's XML with the repository handler's export, loads them back
 * through a minimal subclass of the result view model base, and checks row order, procedure and
 * target texts, and page flags. A second test reads hand-written XML with no step type, aim-for or
 * molecular weight elements, and checks the defaults and nulls the loader fills in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.ImmobilizationResult.Models;
using Solrato.Platform20.Control.ImmobilizationResult.Services;
using Solrato.Platform20.Control.ImmobilizationResult.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.ImmobilizationResult
{
    /// <summary>
    /// The result page of an immobilization run: rows stored in the run's XML are read back,
    /// ordered by flow cell then channel, with the aim-for outcome on the guiding row only.
    /// </summary>
    public class ImmobilizationResultTests
    {
        // ResultRunViewModel prints through WPF; the loading it inherits is run through this.
        private sealed class ResultPage : ResultViewModelBase
        {
            public ResultPage() : base(LogManager.Instance) { }
        }

        [Fact]
        public void LoadResults_ShowsRowsSavedWithTheRun()
        {
            // Saved out of order, as flow cell 2 then flow cell 1's channels 2 and 3, so the
            // expected load order A, C, B proves the sort by flow cell and then channel.
            var saved = new List<Result>
            {
                new Result { FlowCell = 2, Channel = 1, Ligand = "B", ResponseBound = null, ResponseFinal = 12.5,
                    StepType = StepType.ContactTime },
                new Result { FlowCell = 1, Channel = 2, Ligand = "A", ResponseBound = 1.5, ResponseFinal = 2.25,
                    MolecularWeight = 150000, StepType = StepType.AimFor, GuidingFlowCell = 1, GuidingChannel = 2,
                    TargetLevel = 300, AimForResultType = AimForResultType.AimForTargetLevelReached },
                new Result { FlowCell = 1, Channel = 3, Ligand = "C", StepType = StepType.AimFor,
                    GuidingFlowCell = 1, GuidingChannel = 2, AimForResultType = AimForResultType.AimForTargetLevelReached },
            };
            var run = new Run { RunData = XmlResultRepositoryHandler.ExportResultToXml("CM5", saved) };

            var page = new ResultPage();
            page.LoadResults(run);

            Assert.Equal("CM5", page.Chip);
            Assert.Equal(new[] { "A", "C", "B" }, page.ResultCollection.Select(r => r.Ligand));
            var guiding = page.ResultCollection[0];
            Assert.Equal("Aim for", guiding.Procedure);
            Assert.Equal("Target level reached", guiding.TargetReached);
            Assert.Equal(150000, guiding.MolecularWeight);
            Assert.Equal(2.25, guiding.ResponseFinal);
            // Row C is an aim-for row whose guiding spot is flow cell 1, channel 2, not its own
            // spot, so its target text stays empty.
            Assert.Equal("", page.ResultCollection[1].TargetReached);
            // Row B was saved with a null bound response, and it must load as null, not as zero.
            Assert.Null(page.ResultCollection[2].ResponseBound);
            Assert.Equal("Contact time", page.ResultCollection[2].Procedure);
            Assert.True(page.IsAImForRun);
            Assert.True(page.IsMolecularWeightVisible);
        }

        [Fact]
        public void LoadResultsFromXml_ReadsRunsSavedBeforeAimFor()
        {
            // The final response sits under a "responseFinale" element, and the bound response is
            // text that does not parse as a number.
            const string older = "<runData><chip>CM5</chip><results><result><channel>1</channel><flowCell>2</flowCell>" +
                "<responseBound>not a number</responseBound><responseFinale>7.5</responseFinale>" +
                "<immobilizationDate>2015-03-01T10:00:00+01:00</immobilizationDate></result></results></runData>";

            var row = XmlResultRepositoryHandler.LoadResultsFromXml(older).Single();

            Assert.Equal(StepType.ContactTime, row.StepType);
            Assert.Equal(AimForResultType.Default, row.AimForResultType);
            // The unparsable bound response becomes null, and the load goes on.
            Assert.Null(row.ResponseBound);
            Assert.Equal(7.5, row.ResponseFinal);
            Assert.Null(row.MolecularWeight);
            // DateTimeOffset equality compares instants, so this checks 09:00 UTC and would also
            // pass for the same moment in another offset.
            Assert.Equal(new DateTimeOffset(2015, 3, 1, 10, 0, 0, TimeSpan.FromHours(1)), row.ImmobilizationDate);
        }
    }
}
