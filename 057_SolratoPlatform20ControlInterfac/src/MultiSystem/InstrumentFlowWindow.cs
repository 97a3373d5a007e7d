/*
 * Immutable value types that describe an instrument's flow system: which flow cells form a path,
 * the reference cell choices for each path, and the normal and alternative paths used for
 * immobilization. InstrumentFlowSystemCapabilities groups these per instrument, together with the
 * channel count and flow cells per channel. InstrumentFlowPath is the only one with its own
 * equality, based on its ordered flow cell list, so it can be used as a set or dictionary key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    public readonly struct InstrumentFlowPath
    {
        public IReadOnlyCollection<int> FlowCells { get; }
        public IReadOnlyCollection<IReadOnlyCollection<int>> PossibleReferenceFlowCellsSelections { get; }

        public InstrumentFlowPath(IReadOnlyCollection<int> flowCells,
            IReadOnlyCollection<IReadOnlyCollection<int>> possibleReferenceFlowCellsSelections)
        {
            FlowCells = flowCells ?? throw new ArgumentNullException(nameof(flowCells));
            PossibleReferenceFlowCellsSelections = possibleReferenceFlowCellsSelections ??
                                                   throw new ArgumentNullException(
                                                       nameof(possibleReferenceFlowCellsSelections));
            // The hash is computed once, seeded with the cell count and folded in order as c*17+f.
            // For example [1,2] gives 2*17+1=35, then 35*17+2=597, while [2,1] gives a different
            // value. It depends only on FlowCells, which matches Equals.
            _hashCode = flowCells.Aggregate(flowCells.Count, (c, f) => (c * 17) + f);
        }

        public override bool Equals(object obj)
        {
            // Two paths are equal when their flow cells match in the same order. Reference cell
            // selections play no part in equality.
            return obj is InstrumentFlowPath path && FlowCells.SequenceEqual(path.FlowCells);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }

        private readonly int _hashCode;
    }

    public readonly struct ImmobilizationFlowPathSelection
    {
        public IReadOnlyCollection<int> NormalFlowPath { get; }
        public IReadOnlyCollection<int> AlternativeFlowPath { get; }
        public bool IsAimForSupported { get; }

        public ImmobilizationFlowPathSelection(
            IReadOnlyCollection<int> normalFlowPath, 
            IReadOnlyCollection<int> alternativeFlowPath,
            bool isAimForSupported)
        {
            // These values are stored as given, without the null checks InstrumentFlowPath
            // applies, so either path may be null.
            NormalFlowPath = normalFlowPath;
            AlternativeFlowPath = alternativeFlowPath;
            IsAimForSupported = isAimForSupported;
        }
    }

    public readonly struct ImmobilizationFlowPath
    {
        public IReadOnlyCollection<int> FlowCells { get; }
        public IReadOnlyCollection<ImmobilizationFlowPathSelection> ImmobilizationFlowPathSelections { get; }

        public ImmobilizationFlowPath(
            IReadOnlyCollection<int> flowCells,
            IReadOnlyCollection<ImmobilizationFlowPathSelection> immobilizationFlowPathSelections)
        {
            FlowCells = flowCells;
            ImmobilizationFlowPathSelections = immobilizationFlowPathSelections;
        }
    }

    public readonly struct InstrumentFlowSystemCapabilities
    {
        public int NumberOfChannels { get; }
        public int NumberOfFlowCellsPerChannel { get; }
        public IEnumerable<InstrumentFlowPath> FlowPaths { get; }
        public IEnumerable<ImmobilizationFlowPath> ImmobilizationFlowPaths { get; }

        public InstrumentFlowSystemCapabilities(int numberOfChannels,
            int numberOfFlowCellsPerChannel,
            IEnumerable<InstrumentFlowPath> flowPaths,
            IEnumerable<ImmobilizationFlowPath> immobilizationFlowPaths)
        {
            NumberOfChannels = numberOfChannels;
            NumberOfFlowCellsPerChannel = numberOfFlowCellsPerChannel;
            ImmobilizationFlowPaths = immobilizationFlowPaths;
            // Flow paths are copied into a list so later reads see a fixed set. Immobilization
            // paths are kept as the caller's sequence.
            FlowPaths = flowPaths.ToList();
        }
    }
}
