/*
 * Computes checkpoint outcomes in place on the passed checkpoint and its spots. UpdateFromPending
 * refreshes each spot's level from a fresh level snapshot, marks each spot blocking or not, and
 * sets the checkpoint to Blocking if any spot blocks, or Passed otherwise. UpdateFromBlocking
 * records only the user's decision, Stopped or Resumed, and does not touch the spots.
 */
using Solrato.Platform20.DAL.Entity.Models;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models
{
    public static class ImmobilizationCheckpointCalculator
    {
        public static void UpdateFromPending(ImmobilizationCheckpoint checkpoint,
            IImmobilizationLevelProvider immobilizationLevelProvider)
        {
            // Levels must be refreshed before UpdateIsBlocking, because the blocking test reads
            // each spot's ImmobilizationLevel.
            UpdateImmobilizationLevels(checkpoint.Spots, immobilizationLevelProvider);
            UpdateIsBlocking(checkpoint.Spots);
            // A checkpoint with no spots does not block, so its result is Passed.
            checkpoint.IsBlocking = checkpoint.Spots.Any(f => f.IsBlocking);
            checkpoint.Result = checkpoint.IsBlocking
                ? ImmobilizationCheckpointResult.Blocking
                : ImmobilizationCheckpointResult.Passed;
        }

        public static void UpdateFromBlocking(ImmobilizationCheckpoint checkpoint, bool isStopped)
        {
            checkpoint.Result = isStopped
                ? ImmobilizationCheckpointResult.Stopped
                : ImmobilizationCheckpointResult.Resumed;
        }
        
        private static void UpdateImmobilizationLevels(IEnumerable<ImmobilizationCheckpointSpot> spots,
            IImmobilizationLevelProvider immobilizationLevelProvider)
        {
            // A single snapshot is taken and used for all spots, so every spot is judged against
            // the same chip state.
            var immobilizationLevelMap = immobilizationLevelProvider.CreateCurrentImmobilizationLevelModel();
            foreach (var spot in spots)
            {
                spot.ImmobilizationLevel = immobilizationLevelMap.GetImmobilizationLevel(spot.FlowChannel, spot.FlowCell);
            }
        }

        private static void UpdateIsBlocking(IEnumerable<ImmobilizationCheckpointSpot> spots)
        {
            foreach (var spot in spots)
            {
                spot.IsBlocking = CalculateIsBlocking(spot);
            }
        }

        private static bool CalculateIsBlocking(ImmobilizationCheckpointSpot spot)
        {
            // A spot can block only when both its flow channel and its flow cell are used and it
            // has at least one limit; otherwise it never blocks.
            var isEnabled = spot.IsFlowChannelUsed && spot.IsFlowCellUsed;
            var hasLowLimit = isEnabled && spot.LowLimit.HasValue;
            var hasHighLimit = isEnabled && spot.HighLimit.HasValue;
            if (!hasHighLimit && !hasLowLimit)
            {
                return false;
            }
            // A spot that has a limit but no measured level blocks, so a missing chip or a missing
            // chip spot stops the queue.
            if (!spot.ImmobilizationLevel.HasValue)
            {
                return true;
            }
            var immobilizationLevel = spot.ImmobilizationLevel.Value;
            const double tolerance = 0.05; // Prevent rounding errors
            // A missing bound becomes an extreme value, so only the other bound applies. Example:
            // low limit 10 and level 9.96 gives 9.96 + 0.05 = 10.01, which is not below 10, so the
            // spot passes; level 9.94 gives 9.99, which is below 10, so the spot blocks.
            var minimum = hasLowLimit ? spot.LowLimit.Value : double.MinValue;
            var maximum = hasHighLimit ? spot.HighLimit.Value : double.MaxValue;
            return immobilizationLevel + tolerance < minimum || immobilizationLevel - tolerance > maximum;
        }
    }
}
