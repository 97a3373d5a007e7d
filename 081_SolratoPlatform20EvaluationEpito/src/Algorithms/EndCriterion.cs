namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A class which decides when a layout has been created
    /// </summary>
    public class EndCriterion : IEndCriterion
    {
        private readonly int _minIterations;
        private readonly int _historyWindowSize;

        private readonly float _squareVelocityDifferences;
        private readonly float _squareMovementTarget;
        private readonly float _edgeLengthTarget;

        private IterationData LastHistory => this.HasHistory ? this._history[this._history.Count - 1] : null;

        private bool HasHistory => this._history.Count > 0;

        private readonly List<IterationData> _history = new List<IterationData>();

        /// <summary>
        /// All three float targets are compared with a strict less-than against spreads over the
        /// recent window, not against raw magnitudes.
        /// </summary>
        public EndCriterion(
            int minIterations,
            int historyWindowSize,
            float squareVelocityDifferences,
            float squareMovementTarget,
            float edgeLengthTarget)
        {
            _minIterations = minIterations;
            _historyWindowSize = historyWindowSize;
            _squareVelocityDifferences = squareVelocityDifferences;
            _squareMovementTarget = squareMovementTarget;
            _edgeLengthTarget = edgeLengthTarget;
        }

        /// <summary>
        /// History is recorded once per step, after the step has run.
        /// </summary>
        public bool PreStep(EndCriterionData data) => false;

        public bool PostStep(EndCriterionData data) => ShouldTerminateIteration(data);

        public bool ShouldTerminateIteration(
            // ReSharper disable once SuggestBaseTypeForParameter
            EndCriterionData data)
        {
            // Every call is recorded, including calls before _minIterations, so the later
            // differences always compare against the immediately preceding call.
            var newEntry = this.CreateNewHistoryEntry(data);
            _history.Add(newEntry);

            if (data.Iteration < _minIterations)
            {
                return false;
            }

            var history = this.GetCloseHistory;
            // Each float SumOfSquares measures how much a quantity varies across the window, not
            // how large it is. A series that stays steady at a large value can still pass.
            var sumOfSquaresFromLastIteration = SumOfSquares(history.Select(h => h.SumOfSquaresFromLastIteration));
            var squaredPositionSinceLast = SumOfSquares(history.Select(h => h.SquaredPositionSinceLast));
            var sumOfSquaredEdgeLengths = SumOfSquares(history.Select(h => h.SumOfSquaredEdgeLengths));

            if (sumOfSquaresFromLastIteration < _squareVelocityDifferences
                && squaredPositionSinceLast < _squareMovementTarget
                && sumOfSquaredEdgeLengths < _edgeLengthTarget)
            {
                // We're not moving much anymore, and nodes are getting all the space they want.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a new <see cref="IterationData"/> given the current information
        /// </summary>
        /// <param name="data">The up-to-date data</param>
        /// <returns>A snapshot of this data</returns>
        private IterationData CreateNewHistoryEntry(
            // ReSharper disable once SuggestBaseTypeForParameter
            EndCriterionData data)
        {
            // Only edges between nodes in different bins count. Every such pair is visited in both
            // orders, so each edge contributes twice.
            var sumOfSquaredEdgeLengths = SumOfSquares(data.Nodes.SelectMany(a =>
                data.Nodes.Where(b => a.Bin != b.Bin && data.HasEdge(a.Antibody, b.Antibody))
                    .Select(b => b.Position - a.Position)));

            // Each force's squared length is subtracted from the previous force at the same index.
            // Zip stops at the shorter array.
            var sumOfSquaresFromLastIteration =
                (HasHistory
                    ? data.Forces.Zip(LastHistory.Forces, (a, b) => a.LengthSquared - b.LengthSquared)
                    : data.Forces.Select(a => a.LengthSquared)).Sum(d => d * d);

            var squaredPositionSinceLast =
                SumOfSquares(!HasHistory
                    ? data.Nodes.Select(a => a.Position)
                    : data.Nodes.Zip(LastHistory.Nodes, (a, b) => a.Position - b.Position));

            return new IterationData(data.Nodes, data.Forces, sumOfSquaresFromLastIteration, sumOfSquaredEdgeLengths,
                squaredPositionSinceLast);
        }

        /// <summary>
        /// Gets a smaller amount of history up until now
        /// </summary>
        private IEnumerable<IterationData> GetCloseHistory =>
            this._history.Skip(Math.Max(this._history.Count - this._historyWindowSize, 0));

        /// <summary>
        /// Computes the sum of the squares of the given vectors' magnitudes.
        /// </summary>
        /// <param name="vectors">The vectors</param>
        /// <returns>The summation of the squares of the given vectors</returns>
        private static float SumOfSquares(IEnumerable<Vector2> vectors)
        {
            return vectors.Sum(v => v.LengthSquared);
        }

        /// <summary>
        /// Subtracts the mean of <paramref name="values"/> from each value, and then sums the
        /// squares of each result.
        /// </summary>
        /// <param name="values">The values to compute</param>
        /// <returns>The sum of squared deviations from the mean</returns>
        private static float SumOfSquares(IEnumerable<float> values)
        {
            var l = values.ToList();
            var total = l.Sum();
            // An empty sequence gives 0/0, which is NaN. Every comparison with NaN is false, so
            // termination is blocked.
            var middle = total / l.Count;

            return l.Select(a => a - middle).Select(a => a * a).Sum();
        }

        private class IterationData
        {
            public IterationData(Node[] nodes, Vector2[] forces, float sumOfSquaresFromLastIteration,
                float sumOfSquaredEdgeLengths, float squaredPositionSinceLast)
            {
                // The arrays are copied here so that later changes to the caller's arrays cannot
                // alter the stored history.
                this.Forces = forces.ToArray();
                this.Nodes = nodes.ToArray();
                this.SumOfSquaresFromLastIteration = sumOfSquaresFromLastIteration;
                this.SumOfSquaredEdgeLengths = sumOfSquaredEdgeLengths;
                this.SquaredPositionSinceLast = squaredPositionSinceLast;
            }

            public Vector2[] Forces { get; }

            public Node[] Nodes { get; }

            public float SumOfSquaresFromLastIteration { get; }

            public float SumOfSquaredEdgeLengths { get; }

            public float SquaredPositionSinceLast { get; }
        }
    }
}
