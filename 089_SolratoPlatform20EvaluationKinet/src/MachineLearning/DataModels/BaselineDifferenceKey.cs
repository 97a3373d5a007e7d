/*
 * Immutable value key for a baseline difference, made of run, flow channel and flow cell. The hash
 * and the display text are computed once in the constructor from these three values. After that
 * they are only returned, so dictionary lookups stay cheap and stay consistent while the fields
 * remain unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    internal readonly struct BaselineDifferenceKey
    {
        private readonly int _hashCode;

        private readonly string _text;

        public Guid RunId { get; }

        public short FlowChannel { get; }

        public FlowCellType FlowCell { get; }

        public BaselineDifferenceKey(Guid runId, short flowChannel, FlowCellType flowCell)
        {
            RunId = runId;
            FlowChannel = flowChannel;
            FlowCell = flowCell;

            // The three fields are folded into the hash in a fixed order with a seed and a
            // multiplier, so keys that are equal under Equals always produce the same hash.
            _hashCode = -65729141;
            _hashCode = (_hashCode * -1521134295) + runId.GetHashCode();
            _hashCode = (_hashCode * -1521134295) + flowChannel.GetHashCode();
            _hashCode = (_hashCode * -1521134295) + flowCell.GetHashCode();

            _text = FormattableString.Invariant($"{nameof(RunId)}={runId} {nameof(FlowChannel)}={flowChannel} {nameof(FlowCell)}={flowCell}");
        }

        public override bool Equals(object obj)
        {
            return (obj is BaselineDifferenceKey other) &&
                   Equals(RunId, other.RunId) &&
                   Equals(FlowChannel, other.FlowChannel) &&
                   Equals(FlowCell, other.FlowCell);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
