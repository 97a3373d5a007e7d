namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Numerics;
    using System.Runtime.CompilerServices;
    using System.Text;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

    /// <summary>
    /// Provides a representation of an <see cref="EpitopeBinningResults"/> via a bit matrix.
    /// </summary>
    public class BinGraph
    {
        /// <summary>
        /// Each pair's response is packed into two bits, so sixteen entries share one uint. The
        /// value 0b11 is never written by AddInteraction, so it only survives from construction.
        /// </summary>
        private const uint NonBlocking = 0b00;
        private const uint Uncertain = 0b01;
        private const uint Blocking = 0b10;
        private const uint NoData = 0b11;

        /// <summary>
        /// Row a holds what a did when injected first against each second antibody. _secondToFirst
        /// holds the same value transposed, so a row there lists a's role as the second injection.
        /// </summary>
        private readonly uint[] _firstToSecond;
        private readonly uint[] _secondToFirst;

        private static int ElementsPerVector { get; } = Vector<uint>.Count;

        /// <summary>
        /// With 32-bit uint entries and a 128-bit Vector this is 16 entries per element times 4
        /// elements, which is 64 entries per vector.
        /// </summary>
        private static int EntriesPerVector => EntriesPerElement * ElementsPerVector;

        private const int BitsPerEntry = 2;
        private const int EntriesPerElement = 8 * sizeof(uint) / BitsPerEntry;
        private const uint EntryMask = 0b11;

        private static int RoundToNearestCeilingMultiple(int n, int multiple)
        {
            return ((n + multiple - 1) / multiple) * multiple;
        }

        /// <summary>
        /// This returns an entry count, not an element count. For 20 antibodies the value is
        /// rounded up to 32 entries per element and then to 64 entries per vector, which gives 64.
        /// </summary>
        private static int CalculateArraySize(int entries)
        {
            var numElementsPerEntry = RoundToNearestCeilingMultiple(entries, EntriesPerElement);
            return RoundToNearestCeilingMultiple(numElementsPerEntry, EntriesPerVector);
        }

        private int VectorsPerAntibody { get; }
        private int ElementsPerAntibody { get; }

        /// <summary>
        /// Gets the number of antibodies in this graph
        /// </summary>
        public int NumAntibodies => this.Mapper.Count;

        private TwoWayDictionary<AntibodyIdentifier, int> Mapper { get; } = new TwoWayDictionary<AntibodyIdentifier, int>();
        private HashSet<int> AntibodiesWithInteractions { get; } = new HashSet<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="BinGraph"/> class.
        /// </summary>
        /// <param name="antibodies">The antibodies to include in this graph</param>
        public BinGraph(IEnumerable<AntibodyIdentifier> antibodies)
        {
            var i = 0;
            foreach (var antibody in antibodies)
            {
                this.Mapper.Add(antibody, i++);
            }

            // Every row is padded to a whole number of vectors, so Matching and AnyMatch can load
            // full Vector<uint> blocks without reading into the next row.
            this.ElementsPerAntibody = (CalculateArraySize(this.NumAntibodies)) / EntriesPerElement;
            this.VectorsPerAntibody = this.ElementsPerAntibody / ElementsPerVector;

            var capacity = this.ElementsPerAntibody * this.NumAntibodies;

            this._firstToSecond = new uint[capacity];
            this._secondToFirst = new uint[capacity];

            // Every cell starts as NoData, and that includes the padding. Padding therefore reads
            // as NoData in the vector comparisons.
            for (var j = 0; j < capacity; j++)
            {
                this._firstToSecond[j] = uint.MaxValue;
                this._secondToFirst[j] = uint.MaxValue;
            }
        }

        /// <summary>
        /// Returns a value indicating whether or not the given antibodies have an interaction in either direction
        /// </summary>
        /// <param name="p">The row position</param>
        /// <param name="s">The column position</param>
        /// <returns>True if (p, s) or (s, p) has neither the <see cref="NonBlocking"/> nor the <see cref="NoData"/> flag</returns>
        public bool IsConnected(int p, int s)
        {
            var pForS = this.GetForAbs(p, s);
            var sForP = this.GetForAbs(s, p);
            // Uncertain and Blocking both count as a connection, while NoData counts as none.
            return (pForS != NonBlocking && pForS != NoData) || (sForP != NonBlocking && sForP != NoData);
        }

        /// <summary>
        /// This reads only _firstToSecond, so p is the first-injected antibody and s is the second.
        /// </summary>
        private uint GetForAbs(int p, int s)
        {
            var j = GetEntryIndex(p, s);

            return GetEntry(ref GetElementReference(this._firstToSecond, j), j % EntriesPerElement);
        }

        /// <summary>
        /// Returns a value indicating whether or not there are interactions in both directions for the given antibodies
        /// </summary>
        /// <param name="p">The row position</param>
        /// <param name="s">The column position</param>
        /// <returns>True if neither (p, s) nor (s, p) has the <see cref="NonBlocking"/> flag and they don't both have the <see cref="NoData"/> flag</returns>
        /// <remarks>
        /// This is useful for finding data that confirms information (if it's blocking both ways, not just blocking once)
        /// but won't work well to drive network graph overlay (which can gather information from swapped antibody arguments)
        /// </remarks>
        public bool IsConnectedBothWaysStrongly(int p, int s)
        {
            var pForS = this.GetForAbs(p, s);
            var sForP = this.GetForAbs(s, p);
            return pForS != NonBlocking && sForP != NonBlocking && (pForS != NoData || sForP != NoData);
        }

        /// <summary>
        /// Returns a value indicating whether or not there are interactions in either direction for the given antibodies
        /// </summary>
        /// <param name="p">The row position</param>
        /// <param name="s">The column position</param>
        /// <returns>True if (p, s) or (s, p) doesn't have the <see cref="NonBlocking"/> flag</returns>
        /// <remarks>
        /// Also returns true in cases of <see cref="Uncertain"/> and <see cref="NoData"/>.
        /// </remarks>
        public bool IsConnectedBothWaysWeakly(int p, int s)
        {
            var pForS = this.GetForAbs(p, s);
            var sForP = this.GetForAbs(s, p);
            return pForS != NonBlocking || sForP != NonBlocking;
        }

        /// <summary>
        /// Gets the antibody identifier for the given value
        /// </summary>
        /// <param name="ab">The index of the antibody</param>
        /// <returns>The ab</returns>
        public AntibodyIdentifier GetDescriptor(int ab)
        {
            return this.Mapper[ab];
        }

        /// <summary>
        /// Gets the index for a given antibody identifier
        /// </summary>
        /// <param name="ab">The antibody identifier</param>
        /// <returns>The index of the given antibody</returns>
        public int GetIndex(AntibodyIdentifier ab)
        {
            return this.Mapper[ab];
        }

        /// <summary>
        /// Calculates an entry index for a primary and secondary antibody index
        /// </summary>
        /// <param name="a">The primary antibody index</param>
        /// <param name="b">The secondary antibody index</param>
        /// <returns>The entry index</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetEntryIndex(int a, int b)
        {
            // A row spans ElementsPerAntibody * EntriesPerElement entries, which is the padded
            // width, not NumAntibodies. b must be below the padded width.
            return (a * this.ElementsPerAntibody * EntriesPerElement) + b;
        }

        /// <summary>
        /// Gets a reference to the appropriate array element for the given entry index
        /// </summary>
        /// <param name="p">The array</param>
        /// <param name="entryIndex">The entry index</param>
        /// <returns>A reference to the array element containing the given entry index</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static ref uint GetElementReference(
            // ReSharper disable once SuggestBaseTypeForParameter
            uint[] p,

            // ReSharper disable once SuggestBaseTypeForParameter
            int entryIndex)
        {
            return ref p[entryIndex / EntriesPerElement];
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static uint SetEntry(uint current, uint value, int entry)
        {
            // FullMask covers every bit of a uint, so the AND with it changes nothing. The cleared
            // slot is the two bits at position entry * 2.
            const uint FullMask = EntryMask | (EntryMask << 2) | (EntryMask << 4) | (EntryMask << 6) | (EntryMask << 8)
                                  | (EntryMask << 10) | (EntryMask << 12) | (EntryMask << 14) | (EntryMask << 16)
                                  | (EntryMask << 18) | (EntryMask << 20) | (EntryMask << 22) | (EntryMask << 24)
                                  | (EntryMask << 26) | (EntryMask << 28) | (EntryMask << 30);

            // The value is masked to two bits so that it cannot spill into the neighbouring entry.
            // For example, entry 3 with value 0b10 clears bits 6 and 7 and then sets bit 7.
            return (current & ~(FullMask & (EntryMask << entry * 2))) | ((value & EntryMask) << entry * 2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static uint GetEntry(ref uint entry, int n)
        {
            // n must be in 0..15. The result is the two-bit code for that entry.
            return (entry & (EntryMask << n * 2)) >> n * 2;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void Set(uint[] p, int a, int b, uint value)
        {
            var j = this.GetEntryIndex(a, b);
            ref var element = ref GetElementReference(p, j);
            element = SetEntry(element, value, j % EntriesPerElement);
        }

        private static Vector<uint> FullVector { get; } = new Vector<uint>(Enumerable.ToArray(Enumerable.Repeat(uint.MaxValue, ElementsPerVector)));

        /// <summary>
        /// Marks the given antibody as one that takes part in interactions.
        /// </summary>
        /// <param name="ab">The antibody that has interactions with other antibodies</param>
        /// <seealso cref="AddInteraction"/>
        public void AddAsInteraction(AntibodyIdentifier ab)
        {
            this.AntibodiesWithInteractions.Add(this.Mapper[ab]);
        }

        /// <summary>
        /// Adds the given interaction to this <see cref="BinGraph"/>
        /// </summary>
        /// <param name="first">The antibody that was injected first</param>
        /// <param name="second">The antibody that was injected second</param>
        /// <param name="response">The blocking response of the interaction</param>
        public void AddInteraction(AntibodyIdentifier first, AntibodyIdentifier second, EpitopeBinningBlockResponse response)
        {
            var primaryIndex = this.Mapper[first];
            var secondaryIndex = this.Mapper[second];

            var v = GetValueFromResponse(response);

            // Both matrices are written so that a row in either one gives the full pattern for one
            // antibody in one injection role.
            this.Set(this._firstToSecond, primaryIndex, secondaryIndex, v);
            this.Set(this._secondToFirst, secondaryIndex, primaryIndex, v);
        }

        /// <summary>
        /// Gets a collection of bins that this bin graph was grouped into
        /// </summary>
        public GroupingCollection<AntibodyIdentifier> GetBins()
        {
            var answer = new GroupingCollection<AntibodyIdentifier>();
            // Each pass takes one remaining antibody as a seed and removes its whole bin from the
            // set. The loop ends because the seed always passes its own filter, so at least it is
            // removed.
            var abs = Mapper.AllB.ToHashSet();

            while (abs.Count > 0)
            {
                var ab = abs.First();

                // An antibody never marked through AddAsInteraction forms a bin of its own.
                // Otherwise the candidates are the marked antibodies whose rows are compatible
                // with the seed in both injection roles and that share at least one definite
                // match.
                var bin = !this.AntibodiesWithInteractions.Contains(ab) ? new List<int> { ab } : abs
                    .Where(ab2 => this.AntibodiesWithInteractions.Contains(ab2)
                                  && Matching(this._firstToSecond, ab, ab2, this.VectorsPerAntibody)
                                  && Matching(this._secondToFirst, ab, ab2, this.VectorsPerAntibody)
                                  && (AnyMatch(this._firstToSecond, ab, ab2, this.VectorsPerAntibody) || AnyMatch(this._secondToFirst, ab, ab2, this.VectorsPerAntibody)))
                    .ToList();

                // The second filter drops candidates that are not compatible with every other
                // candidate, so each pair in the final bin is compatible. Membership depends on
                // which seed First() returns.
                bin = bin.Where(ab2 => bin.All(ab3 => Matching(this._firstToSecond, ab2, ab3, this.VectorsPerAntibody)
                                                      && Matching(this._secondToFirst, ab2, ab3, this.VectorsPerAntibody)))
                    .ToList();

                foreach (var binAb in bin)
                {
                    abs.Remove(binAb);
                }

                // The list can be empty if the pairwise filter removes every candidate, seed
                // included. In that case no group is added, but the seed is also not removed, so
                // the loop runs again on the same set.
                if (bin.Count > 0)
                {
                    answer.AddGroup(bin.Select(binAb => Mapper[binAb]));
                }
            }

            return answer;
        }

        private static bool Matching(
            // ReSharper disable once SuggestBaseTypeForParameter
            uint[] data,
            int a,
            int b,
            int numVectors)
        {
            const int Order = 2;
            var elementsPerVector = ElementsPerVector;
            var aOffset = numVectors * elementsPerVector * a;
            var bOffset = numVectors * elementsPerVector * b;

            var blue = FullVector;

            // These are the 0101… and 1010… patterns that pick out the low bit and the high bit of
            // every two-bit entry. Multiplying the low bits by 2 moves them into the high-bit
            // positions.
            var lowVector = new Vector<uint>(1431655765);
            var highVector = new Vector<uint>(2863311530);

            for (var i = 0; i < numVectors; i++)
            {
                var av = new Vector<uint>(data, aOffset + (i * elementsPerVector));
                var bv = new Vector<uint>(data, bOffset + (i * elementsPerVector));

                var lowA = Vector.Multiply(av & lowVector, new Vector<uint>(Order));
                var highA = av & highVector;
                var lowB = Vector.Multiply(bv & lowVector, new Vector<uint>(Order));
                var highB = bv & highVector;

                // For each entry, only the high-bit position of this expression is checked. It is
                // set when either side has both bits set (NoData), when the two sides share a set
                // bit, or when both are NonBlocking. A mix such as Blocking against Uncertain
                // fails.
                var different = (lowB & highB) | (lowA & highA) | (highA & highB) | (lowA & lowB)
                    | (~lowA & ~highA & (~lowB & ~highB));
                // Vector.Equals gives all-ones only for elements where every entry passed. Any
                // failing element clears its lane in the accumulator.
                blue &= Vector.Equals(different & highVector, highVector);
            }

            return blue == FullVector;
        }

        private static bool AnyMatch(
            // ReSharper disable once SuggestBaseTypeForParameter
            uint[] data,
            int a,
            int b,
            int numVectors)
        {
            const int Order = 2;
            var elementsPerVector = ElementsPerVector;
            var aOffset = numVectors * elementsPerVector * a;
            var bOffset = numVectors * elementsPerVector * b;

            var blue = new Vector<uint>(0b00);

            var lowVector = new Vector<uint>(1431655765);
            var highVector = new Vector<uint>(2863311530);

            var anyNonBlockOrHasValueA = highVector;
            var anyNonBlockOrHasValueB = highVector;

            for (var i = 0; i < numVectors; i++)
            {
                var av = new Vector<uint>(data, aOffset + (i * elementsPerVector));
                var bv = new Vector<uint>(data, bOffset + (i * elementsPerVector));

                var lowA = Vector.Multiply(av & lowVector, new Vector<uint>(Order));
                var highA = av & highVector;
                var lowB = Vector.Multiply(bv & lowVector, new Vector<uint>(Order));
                var highB = bv & highVector;

                // An entry counts here when neither side is NoData. Pairs where either side lacks
                // data do not count as a shared result.
                var same = (~lowB | ~highB) & (~lowA | ~highA);
                blue |= same & highVector;

                // These accumulators stay equal to highVector only if every entry of that row is
                // NoData across all vectors. A row with no data at all is therefore treated as
                // matching.
                anyNonBlockOrHasValueA &= lowA & highA;
                anyNonBlockOrHasValueB &= lowB & highB;
            }

            return blue != new Vector<uint>(0b00) || anyNonBlockOrHasValueA == highVector
                                                  || anyNonBlockOrHasValueB == highVector;
        }

        private static uint GetValueFromResponse(EpitopeBinningBlockResponse response)
        {
            switch (response)
            {
                // Displacement is stored the same way as NonBlocking, so the graph cannot tell the
                // two apart.
                case EpitopeBinningBlockResponse.Displacement:
                case EpitopeBinningBlockResponse.NonBlocking:
                    return NonBlocking;
                case EpitopeBinningBlockResponse.Blocking:
                    return Blocking;
                case EpitopeBinningBlockResponse.Uncertain:
                    return Uncertain;
                default:
                    throw new ArgumentOutOfRangeException(response.ToString());
            }
        }

        /// <summary>
        /// Generates a string representation of this array.
        /// </summary>
        /// <returns>The string</returns>
        public string CreateStringRepresentation()
        {
            var answer = new StringBuilder();

            // Characters are indexed by the two-bit code: NonBlocking, Uncertain, Blocking and
            // NoData.
            char[] choices = { 'n', 'u', 'b', 'x' };

            answer.AppendLine(string.Join(" | ", Enumerable.Range(0, this.NumAntibodies).Select(i => this.Mapper[i])));
            answer.AppendLine();
            for (var row = 0; row < this.NumAntibodies; row++)
            {
                for (var col = 0; col < this.NumAntibodies; col++)
                {
                    var i = this.GetEntryIndex(row, col);
                    var entry = GetEntry(ref GetElementReference(this._firstToSecond, i), i % EntriesPerElement);
                    answer.Append(choices[entry]);
                }

                answer.AppendLine();
            }

            return answer.ToString();
        }
    }
}
