/*
 * An integer key whose equality and hash depend only on its nullable value. It overrides the base
 * class, whose equality never matches.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        /// <summary>
        /// Changing Value after the key is stored in a hashed collection changes its hash, and the
        /// entry can no longer be found.
        /// </summary>
        [DataMember]
        public int? Value { get; set; }

        /// <summary>
        /// Uses lifted nullable comparison: two null values are equal, while a null and a number
        /// are not.
        /// </summary>
        protected bool Equals(CurveFilterSectionItemIntegerKeyEntity other)
        {
            return Value == other.Value;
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

            // The runtime type must match exactly, so an instance of a derived type is never equal
            // to this one, even with the same value.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((CurveFilterSectionItemIntegerKeyEntity)obj);
        }

        public override int GetHashCode()
        {
            // A null value hashes to 0, so keys that compare equal still give equal hashes.
            return this.Value.GetHashCode();
        }
    }
}
