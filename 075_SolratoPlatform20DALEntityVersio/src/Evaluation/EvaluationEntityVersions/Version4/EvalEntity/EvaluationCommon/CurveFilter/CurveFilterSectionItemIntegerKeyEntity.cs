/*
 * A filter item key that holds an optional integer and is compared and hashed by value.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        [DataMember]
        public int? Value { get; set; }

        protected bool Equals(CurveFilterSectionItemIntegerKeyEntity other)
        {
            // Lifted nullable comparison: two null values are equal, while null and 5 are not.
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a derived class never equals an instance
            // of this class, even when both hold the same Value.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((CurveFilterSectionItemIntegerKeyEntity) obj);
        }

        public override int GetHashCode()
        {
            // Nullable GetHashCode returns 0 for null, so a null key and a key of 0 hash alike but
            // remain unequal.
            return Value.GetHashCode();
        }
    }
}
