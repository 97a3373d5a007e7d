/*
 * Holds the inputs for extracting xy values: three pairs of subtraction curve sets, the removed
 * ranges and the remove-around-inject flag. Equality and hashing cover every field, and the sets
 * are compared and hashed by content. So two instances built from different HashSet objects
 * holding the same keys are equal and hash alike.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Simple class with settings used when extracting xy values from selected points models.
    /// </summary>
    internal sealed class XyValuesSettings
    {
        /// <summary>
        /// One empty set is shared by every instance that received null, so a missing set compares
        /// and hashes like an empty one.
        /// </summary>
        private static readonly HashSet<IKey> NoCurves = new HashSet<IKey>();

        private readonly HashSet<IKey> _subtractionCurves1;
        private readonly HashSet<IKey> _subtractionCurvesWithExcluded1;
        private readonly HashSet<IKey> _subtractionCurves2;
        private readonly HashSet<IKey> _subtractionCurvesWithExcluded2;
        private readonly HashSet<IKey> _subtractionCurves3;
        private readonly HashSet<IKey> _subtractionCurvesWithExcluded3;
        private readonly RangeListModel _removedRanges;
        private readonly bool _removeRangeAroundInject;

        public XyValuesSettings(
            HashSet<IKey> subtractionCurves1,
            HashSet<IKey> subtractionCurvesWithExcluded1,
            HashSet<IKey> subtractionCurves2,
            HashSet<IKey> subtractionCurvesWithExcluded2,
            HashSet<IKey> subtractionCurves3,
            HashSet<IKey> subtractionCurvesWithExcluded3,
            RangeListModel removedRanges,
            bool removeRangeAroundInject)
        {
            // The sets are stored by reference, not copied, so changing a caller's set later
            // changes this object's equality and hash.
            _subtractionCurves1 = subtractionCurves1 ?? NoCurves;
            _subtractionCurvesWithExcluded1 = subtractionCurvesWithExcluded1 ?? NoCurves;
            _subtractionCurves2 = subtractionCurves2 ?? NoCurves;
            _subtractionCurvesWithExcluded2 = subtractionCurvesWithExcluded2 ?? NoCurves;
            _subtractionCurves3 = subtractionCurves3 ?? NoCurves;
            _subtractionCurvesWithExcluded3 = subtractionCurvesWithExcluded3 ?? NoCurves;
            // Unlike the sets, removed ranges have no default, and null fails at construction.
            _removedRanges = removedRanges ?? throw new ArgumentNullException(nameof(removedRanges));
            _removeRangeAroundInject = removeRangeAroundInject;
        }

        /// <summary>
        /// The sets are compared by content, and GetHashCode below hashes their content too, so
        /// equal instances hash alike.
        /// </summary>
        private bool Equals(XyValuesSettings other)
        {
            // SetEquals ignores order and duplicates, so {a, b} equals {b, a}. The removed ranges
            // use RangeListModel's own Equals.
            return _subtractionCurves1.SetEquals(other._subtractionCurves1) &&
                   _subtractionCurvesWithExcluded1.SetEquals(other._subtractionCurvesWithExcluded1) &&
                   _subtractionCurves2.SetEquals(other._subtractionCurves2) &&
                   _subtractionCurvesWithExcluded2.SetEquals(other._subtractionCurvesWithExcluded2) &&
                   _subtractionCurves3.SetEquals(other._subtractionCurves3) &&
                   _subtractionCurvesWithExcluded3.SetEquals(other._subtractionCurvesWithExcluded3) &&
                   Equals(_removedRanges, other._removedRanges) &&
                   Equals(_removeRangeAroundInject, other._removeRangeAroundInject);
        }

        public override bool Equals(object obj)
        {
            // Calls the private typed overload after the type test, so null or another type gives
            // false.
            return ReferenceEquals(this, obj) || obj is XyValuesSettings other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies the running value by 397 and XORs in the next part, and
                // unchecked lets overflow wrap instead of throwing.
                var hashCode = SetHashCode(_subtractionCurves1);
                hashCode = (hashCode * 397) ^ SetHashCode(_subtractionCurvesWithExcluded1);
                hashCode = (hashCode * 397) ^ SetHashCode(_subtractionCurves2);
                hashCode = (hashCode * 397) ^ SetHashCode(_subtractionCurvesWithExcluded2);
                hashCode = (hashCode * 397) ^ SetHashCode(_subtractionCurves3);
                hashCode = (hashCode * 397) ^ SetHashCode(_subtractionCurvesWithExcluded3);
                // Relies on RangeListModel's GetHashCode agreeing with its Equals.
                hashCode = (hashCode * 397) ^ _removedRanges.GetHashCode();
                hashCode = (hashCode * 397) ^ _removeRangeAroundInject.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Adds up the element hashes, which gives the same total in any enumeration order,
        /// matching SetEquals. The hashes come from the set's own comparer, which also decides
        /// membership.
        /// </summary>
        private static int SetHashCode(HashSet<IKey> set)
        {
            unchecked
            {
                var hash = 0;
                foreach (var key in set)
                {
                    // A null key contributes 0, so a set holding only null hashes like an empty
                    // set.
                    hash += key == null ? 0 : set.Comparer.GetHashCode(key);
                }
                return hash;
            }
        }
    }
}
