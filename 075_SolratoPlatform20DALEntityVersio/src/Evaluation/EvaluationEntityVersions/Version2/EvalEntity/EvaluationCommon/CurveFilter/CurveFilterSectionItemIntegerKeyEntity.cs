using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Value equality lets keys built from the same integer match when held in hashed collections.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemIntegerKeyEntity" /> class.
        /// </summary>
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            // Null is allowed and is a distinct key value.
            Value = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public int? Value { get; set; }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="CurveFilterSectionItemIntegerKeyEntity" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        protected bool Equals(CurveFilterSectionItemIntegerKeyEntity other)
        {
            // Nullable comparison, so two null values are equal and null never equals a number.
            return Value == other.Value;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A null argument never matches.
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact runtime type check, so an integer key never equals a float or string key
            // holding the same number.
            if (obj.GetType() != GetType()) return false;
            return Equals((CurveFilterSectionItemIntegerKeyEntity)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // A null Value hashes to 0, keeping this consistent with Equals.
            return Value.GetHashCode();
        }
    }
}
