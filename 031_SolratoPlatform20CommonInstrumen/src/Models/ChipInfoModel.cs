/*
 * Pairs each spot on a chip with the run that immobilized it, over a fixed grid of channels and
 * flow cells. The constructors store the chip and the run list. RetrieveSpotInfoFromChip walks
 * channels 1 to 8 and, inside each, flow cells 1 to 2. For each position it finds the spot, looks
 * up that spot's run by RunId, and records both in a ChipSpotInformation keyed by channel.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Instrument.Models
{
    public class ChipInfoModel
    {
        #region Fields

        /// <summary>
        /// Channels and flow cells are numbered from 1 up to these limits inclusive, so a chip
        /// yields 8 × 2 = 16 results.
        /// </summary>
        public const int MaxChannels = 8;
        public const int MaxFlowCellsPerChannel = 2;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ChipInfoModel(Chip chip, List<Run> runs)
        {
            CurrentChip = chip;
            // If runs is null, spots are still reported but every Run stays null.
            ImmobilizationRuns = runs;
        }

        /// <summary>
        /// Immobilization activities stand for their runs: an activity's ExternalId is the run id a chip spot's RunId names.
        /// </summary>
        public ChipInfoModel(Chip chip, List<ActivityHistory> activityHistories, InstrumentType? instrumentType) : this(chip, activityHistories?.Where(a => a.ExternalId.HasValue).Select(a => new Run { RunId = a.ExternalId.Value, Name = a.Name }).ToList()) { }

        /// <summary>
        /// Chip Immobilization Data
        /// </summary>
        public List<Run> ImmobilizationRuns { get; private set; }

        /// <summary>
        /// Current Chip 
        /// </summary>
        public Chip CurrentChip { get; private set; }

        #region Methods

        /// <summary>
        /// Retrieve the chip spot information from the chip
        /// </summary>
        public ChipSpotInformation RetrieveSpotInfoFromChip()
        {
            var chipSpotInfo = new ChipSpotInformation();
            // With a null chip the result is empty, so any later ChipInformation(channel) call
            // throws KeyNotFoundException.
            if (CurrentChip != null)
            {
                for (var channelIndex = 1; channelIndex <= MaxChannels; channelIndex++)
                {
                    var chipSpotResults = new List<ChipInfoQueryResult>();
                    for (var flowCellIndex = 1; flowCellIndex <= MaxFlowCellsPerChannel; flowCellIndex++)
                    {
                        // Spots whose Spot is null are skipped. If two spots share a position,
                        // only the first is used.
                        var chipSpot = CurrentChip
                            .ChipSpots
                            .Where(cSpot => cSpot.Spot != null 
                                         && cSpot.Spot.FlowCell == flowCellIndex && cSpot.Spot.FlowChannel == channelIndex)
                            .FirstOrDefault();

                        Run runInfo = null;
                        if (chipSpot != null && ImmobilizationRuns != null)
                        {
                            // If no run has a matching RunId, Run stays null.
                            runInfo = ImmobilizationRuns.Where(run => run.RunId == chipSpot.RunId)
                                .FirstOrDefault();
                        }

                        // An entry is added even when no spot was found. This keeps each channel's
                        // list in flow-cell order, for example flow cell 2 at index 1.
                        var queryResult = new ChipInfoQueryResult
                        {
                            ChipSpot = chipSpot,
                            Run = runInfo
                        };

                        chipSpotResults.Add(queryResult);
                    }

                    // Each channel is added exactly once, so the duplicate-key check in
                    // AddChipInformation is never hit here.
                    chipSpotInfo.AddChipInformation(channelIndex, chipSpotResults);
                }
            }
            return chipSpotInfo;
        }

        #endregion
    }
}
