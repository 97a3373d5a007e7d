/*
 * Records directed connections between antibodies in a dense adjacency matrix packed into one
 * BitArray. The constructor fixes the antibody order, and each antibody maps to its array index.
 * Public methods take antibody identifiers, while the internal ones take those indices directly.
 * Equality compares count, order and edge bits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    public class Graph : IEquatable<Graph>
    {
        private readonly BitArray _edges;
        private readonly AntibodyIdentifier[] _antibodies;
        private readonly Dictionary<AntibodyIdentifier, int> _order;

        public int NumAntibodies => _antibodies.Length;

        public IEnumerable<AntibodyIdentifier> Antibodies => _antibodies;

        /// <summary>
        /// Dictionary.Add throws on a duplicate antibody, so every identifier must be unique.
        /// </summary>
        public Graph(IEnumerable<AntibodyIdentifier> antibodies)
        {
            _antibodies = antibodies.ToArray();
            _edges = new BitArray(NumAntibodies * NumAntibodies);
            _order = new Dictionary<AntibodyIdentifier, int>();
            for(var i = 0; i < _antibodies.Length; ++i)
            {
                _order.Add(_antibodies[i], i);
            }
        }

        /// <summary>
        /// Edges are directed: AddEdge(a, b) does not make IsConnected(b, a) true. An unknown
        /// identifier throws from the dictionary lookup.
        /// </summary>
        public void AddEdge(AntibodyIdentifier from, AntibodyIdentifier to) => _edges[GetEdgeNumber(_order[from], _order[to])] = true;

        public bool IsConnected(AntibodyIdentifier from, AntibodyIdentifier to) => IsConnected(_order[from], _order[to]);

        /// <summary>
        /// Row-major layout: with 3 antibodies, edge (2, 1) is bit 2*3+1 = 7.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private int GetEdgeNumber(int a, int b) => a * NumAntibodies + b;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal bool IsConnected(int a, int b) => _edges[GetEdgeNumber(a, b)];

        /// <summary>
        /// True only when edges exist in both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal bool IsConnectedBothWays(int a, int b) => IsConnected(a, b) && IsConnected(b, a);

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal AntibodyIdentifier GetDescriptor(int ab) => _antibodies[ab];

        public bool Equals(Graph other)
        {
            if (NumAntibodies != other.NumAntibodies)
            {
                return false;
            }

            // Antibodies must match position by position, so the same set in a different order
            // makes the graphs unequal.
            if (!Antibodies.Zip(other.Antibodies, (i, j) => i == j).All(k => k))
            {
                return false;
            }

            // XOR leaves a bit set only where the graphs disagree, and the +1 int gives CopyTo
            // enough room when the count is not a multiple of 32.
            var xor = new BitArray(_edges);
            xor.Xor(other._edges);
            var edges = new int[xor.Count / 32 + 1];
            xor.CopyTo(edges, 0);
            return edges.All(l => l == 0);
        }
    }

    public class GraphNode
    {
        public AntibodyIdentifier Antibody { get; set; }
        public Vector2 Position { get; set; }
    }
}
