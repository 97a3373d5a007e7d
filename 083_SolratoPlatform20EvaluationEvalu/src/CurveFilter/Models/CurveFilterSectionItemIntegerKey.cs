/*
 * Wraps a nullable integer filter key stored in its entity and gives it value equality and
 * ordering for curve filter section items. A key is built from an existing entity, from a bare
 * int?, or through CreateMissingInjectionKey, which marks the entity as a missing injection with
 * no value. CompareTo lets the base class decide when either side is a missing-injection key, then
 * orders by value with absent values before present ones. Equals requires both the value and the
 * missing-injection flag to match.
 */
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public class CurveFilterSectionItemIntegerKey : CurveFilterSectionItemKey
    {
        public CurveFilterSectionItemIntegerKey(CurveFilterSectionItemIntegerKeyEntity entity) : base(entity)
        {
        }

        public CurveFilterSectionItemIntegerKey(int? key) : this(new CurveFilterSectionItemIntegerKeyEntity(key))
        {
        }

        /// <summary>
        /// Private, so the missing-injection flag can only be set through
        /// CreateMissingInjectionKey.
        /// </summary>
        private CurveFilterSectionItemIntegerKey(int? key, bool isMissingInjection) : this(CurveFilterSectionItemIntegerKeyEntity.CreateCurveFilterSectionItemIntegerKeyEntity(key, isMissingInjection))
        {
        }

        public static CurveFilterSectionItemIntegerKey CreateMissingInjectionKey()
        {
            return new CurveFilterSectionItemIntegerKey(null, isMissingInjection: true);
        }

        /// <summary>
        /// The cast holds because every constructor chain hands an integer key entity to the base.
        /// </summary>
        private CurveFilterSectionItemIntegerKeyEntity EnumEntity => (CurveFilterSectionItemIntegerKeyEntity)Entity;

        private int? Value => EnumEntity.Value;

        /// <summary>
        /// Also true for a missing-injection key, since it carries a null value; ToString checks
        /// the injection flag first to tell the two apart.
        /// </summary>
        public override bool IsMissingValue => !Value.HasValue;

        protected bool Equals(CurveFilterSectionItemIntegerKey other)
        {
            if (other == null)
            {
                return false;
            }

            // Nullable equality treats two nulls as equal, so a plain null key and a
            // missing-injection key differ only through the flag.
            return Value.Equals(other.Value) && IsMissingInjection == other.IsMissingInjection;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((CurveFilterSectionItemIntegerKey)obj);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps every pair of keys that Equals treats as equal on the same
            // hash code.
            return 0;
        }

        public override int CompareTo(CurveFilterSectionItemKey other)
        {
            // NOTE : this implementation expects that all comparisons are either with other CurveFilterSectionItemIntegerKeys
            // or with the MissingKey types.Casting to these types will fail with an InvalidCastException if this comparison contract is violated.
            if (IsAnyMissingInjection(other))
            {
                return CompareIsMissingInjection(other);
            }

            var otherEnumKey = ((CurveFilterSectionItemIntegerKey)other).Value;
            var isValueNull = Value == null;
            var isOtherValueNull = otherEnumKey == null;
            // Example: 3 against 5 returns -1, and 5 against 5 returns 0.
            if (!isValueNull && !isOtherValueNull)
            {
                if (Value.Value > otherEnumKey.Value)
                {
                    return 1;
                }

                if (Value.Value < otherEnumKey.Value)
                {
                    return -1;
                }

                return 0;
            }

            if (isValueNull && isOtherValueNull)
            {
                return 0;
            }

            // Exactly one side is null here, and a present value sorts after an absent one: null
            // against 7 gives -1, and 7 against null gives 1.
            return !isValueNull ? 1 : -1; 
        }

        public override string ToString()
        {
            if (IsMissingInjection)
            {
                return MissingInjectionDisplayString;
            }
            if (IsMissingValue)
            {
                return String.Empty;
            }

            return Value.ToString();
        }
    }
}
