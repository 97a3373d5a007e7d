/*
 * Base for the typed keys of curve filter section items, holding the key entity and the ordering
 * rules the subtypes share. Subtypes supply IsMissingValue, Equals and CompareTo, and call the
 * missing-injection helpers here before anything else. The base also gives a null-tolerant static
 * Compare and the comparison operators that go through it. The equality operators go through
 * object.Equals, so they pick up each subtype's Equals override.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public abstract class CurveFilterSectionItemKey : IComparable<CurveFilterSectionItemKey>
    {
        /// <summary>
        /// Subtype ToString shows this instead of a value for missing-injection keys.
        /// </summary>
        protected const string MissingInjectionDisplayString = "(Missing injection)";

        protected CurveFilterSectionItemKey(CurveFilterSectionItemKeyEntity entity)
        {
            this.Entity = entity;
        }

        public CurveFilterSectionItemKeyEntity Entity { get; }

        public bool IsMissingInjection => this.Entity.IsMissingInjection;

        public abstract bool IsMissingValue { get; }

        /// <summary>
        /// Returns false even for the same instance; == still reports true for one reference,
        /// because object.Equals checks reference identity before calling this.
        /// </summary>
        public override bool Equals(object obj)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public virtual int CompareTo(CurveFilterSectionItemKey other)
        {
            // Every concrete key overrides this; a call that reaches the base throws.
            throw new NotImplementedException("Abstract base class.");
        }

        /// <summary>
        /// Subtype CompareTo calls this first, so missing-injection keys are ordered before any
        /// cast to the subtype.
        /// </summary>
        protected bool IsAnyMissingInjection(CurveFilterSectionItemKey other)
        {
            return this.IsMissingInjection || other.IsMissingInjection;
        }

        protected int CompareIsMissingInjection(CurveFilterSectionItemKey other)
        {
            if (this.IsMissingInjection && other.IsMissingInjection)
            {
                return 0;
            }

            if (this.IsMissingInjection && !other.IsMissingInjection)
            {
                // A missing-injection key sorts before any key with a real injection.
                return -1;
            }

            if (!this.IsMissingInjection && other.IsMissingInjection)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// A null key sorts before any non-null key, and two nulls are equal. CompareTo is only
        /// called when both arguments are non-null.
        /// </summary>
        public static int Compare(CurveFilterSectionItemKey first, CurveFilterSectionItemKey second)
        {
            // Trace: Compare(null, k) skips the call through ?. and falls to -1, Compare(k, null)
            // returns 1, and otherwise the subtype's CompareTo decides.
            return second == null ? (first == null ? 0 : 1) : first?.CompareTo(second) ?? -1;
        }

        #region operators

        public static bool operator ==(CurveFilterSectionItemKey first, CurveFilterSectionItemKey second)
        {
            // Static object.Equals returns true for the same reference or for two nulls and false
            // when only one side is null; otherwise it uses the left operand's Equals.
            return Equals(first, second);
        }

        public static bool operator !=(CurveFilterSectionItemKey first, CurveFilterSectionItemKey second)
        {
            return !Equals(first, second);
        }

        public static bool operator <(CurveFilterSectionItemKey first, CurveFilterSectionItemKey second)
        {
            // The ordering operators accept null operands because Compare handles them.
            return Compare(first, second) < 0;
        }

        public static bool operator >(CurveFilterSectionItemKey first, CurveFilterSectionItemKey second)
        {
            return Compare(first, second) > 0;
        }

        public static bool operator <=(CurveFilterSectionItemKey first, CurveFilterSectionItemKey second)
        {
            return Compare(first, second) <= 0;
        }

        public static bool operator >=(CurveFilterSectionItemKey first, CurveFilterSectionItemKey second)
        {
            return Compare(first, second) >= 0;
        }

        #endregion
    }
}
