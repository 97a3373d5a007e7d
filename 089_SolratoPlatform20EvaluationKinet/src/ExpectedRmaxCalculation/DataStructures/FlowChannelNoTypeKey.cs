/*
 * Immutable key for one flow channel of one run on one flow cell. Equality and hashing cover the
 * run id, the channel and the cell, so equal keys can be used for dictionaries and grouping.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures
{
    public readonly struct FlowChannelNoTypeKey : IEquatable<FlowChannelNoTypeKey>
    {
        public Guid RunId { get; }

        public FlowChannelType FlowChannel { get; }

        public FlowCellModel FlowCell { get; }

        public FlowChannelNoTypeKey(Guid runId, FlowChannelType flowChannel, FlowCellModel flowCell)
        {
            RunId = runId;
            FlowChannel = flowChannel;
            FlowCell = flowCell;
        }

        public bool Equals(FlowChannelNoTypeKey other)
        {
            // FlowCell is compared through object.Equals, so it matches by whatever equality
            // FlowCellModel defines, and two null cells count as equal.
            return RunId.Equals(other.RunId) && FlowChannel == other.FlowChannel && Equals(FlowCell, other.FlowCell);
        }

        public override bool Equals(object obj)
        {
            return obj is FlowChannelNoTypeKey other && Equals(other);
        }

        public override int GetHashCode()
        {
            // The running hash is multiplied by 397 before each XOR, so swapping parts changes the
            // result.
            return (RunId.GetHashCode() * 397 ^ (int)FlowChannel) * 397 ^ FlowCell.GetHashCode();
        }

        public static bool operator ==(FlowChannelNoTypeKey left, FlowChannelNoTypeKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FlowChannelNoTypeKey left, FlowChannelNoTypeKey right)
        {
            return !left.Equals(right);
        }
    }
}
