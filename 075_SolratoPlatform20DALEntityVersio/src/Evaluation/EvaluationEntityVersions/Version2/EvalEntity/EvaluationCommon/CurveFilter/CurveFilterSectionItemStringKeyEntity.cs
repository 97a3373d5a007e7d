using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Value equality lets keys built from the same text match when held in hashed collections.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemStringKeyEntity" /> class.
        /// </summary>
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            // The text is stored as given.
            Value = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="CurveFilterSectionItemStringKeyEntity" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        protected bool Equals(CurveFilterSectionItemStringKeyEntity other)
        {
            // An ordinal, case-sensitive comparison, so keys that differ only in letter case do
            // not match.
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
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact runtime type check keeps keys of different subtypes apart even when their
            // values look the same.
            if (obj.GetType() != GetType()) return false;
            return Equals((CurveFilterSectionItemStringKeyEntity)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return Value != null ? Value.GetHashCode() : 0;
        }
    }
}
