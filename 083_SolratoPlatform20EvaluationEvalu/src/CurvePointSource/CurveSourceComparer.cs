using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    /// <summary>
    /// Comparer for comparing two objects containing sensorgrams.
    /// </summary>
    public class CurveSourceComparer : IComparer
    {
        /// <summary>
        /// Gets the model containing the source for comparison.
        /// </summary>
        public ICurvePointSource Source { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CurveSourceComparer"/> class
        /// </summary>
        /// <param name="source">Source for comparison.</param>
        public CurveSourceComparer(ICurvePointSource source)
        {
            // Source is not checked for null; Compare would then throw on first use.
            Source = source;
        }

        /// <summary>
        /// Compares two objects using <see cref="NaturalSortComparer"/> for inner comparison.
        /// </summary>
        /// <param name="x">Object containing left curve.</param>
        /// <param name="y">Object containing right curve.</param>
        /// <returns>Standard comparison value.</returns>
        public int Compare(object x, object y)
        {
            // The casts require both items to be ICurveModel; other objects throw
            // InvalidCastException. Values are recomputed per comparison, so sorting n curves
            // calls ValueFor about n log n times.
            object lhs = this.Source.ValueFor((ICurveModel)x);
            object rhs = this.Source.ValueFor((ICurveModel)y);

            // Natural sort orders embedded numbers by value, so "Cycle 2" comes before "Cycle 10".
            return NaturalSortComparer.Default.Compare(lhs, rhs);
        }
    }
}
