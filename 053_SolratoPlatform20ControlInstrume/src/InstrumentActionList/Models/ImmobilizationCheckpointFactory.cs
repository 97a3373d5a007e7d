/*
 * Builds a new checkpoint with one spot for every pair of flow channel and flow cell, both
 * numbered from 1, with every spot marked as used. Example: 2 channels and 4 cells per channel
 * give 8 spots in the order (1,1), (1,2) through (2,4), each linked back to the checkpoint. A
 * count of zero or less gives no spots, which the calculator then rates as Passed.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models
{
    public static class ImmobilizationCheckpointFactory
    {
        public static ImmobilizationCheckpoint CreateDefault(int maxFlowChannels, int maxFlowCellsPerChannel)
        {
            var checkpoint = new ImmobilizationCheckpoint
            {
                ImmobilizationCheckpointId = SequentialGuidGenerator.NewSequentialGuid()
            };
            for (short ch = 1; ch <= maxFlowChannels; ch++)
            {
                for (short fc = 1; fc <= maxFlowCellsPerChannel; fc++)
                {
                    var spot = new ImmobilizationCheckpointSpot
                    {
                        ImmobilizationCheckpointSpotId = SequentialGuidGenerator.NewSequentialGuid(),
                        FlowChannel = ch,
                        FlowCell = fc,
                        IsFlowChannelUsed = true,
                        IsFlowCellUsed = true,
                        ImmobilizationCheckpoint = checkpoint
                    };
                    checkpoint.Spots.Add(spot);
                }
            }
            return checkpoint;
        }
    }
}
