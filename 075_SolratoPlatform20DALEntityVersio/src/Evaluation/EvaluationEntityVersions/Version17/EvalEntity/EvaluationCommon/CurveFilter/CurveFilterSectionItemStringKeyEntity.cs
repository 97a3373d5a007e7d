using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Represents a string key.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemStringKeyEntity"/> class.
        /// </summary>
        /// <param name="value">The only value to be used as a key.</param>
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            // Null is stored as given. Nothing here rejects a null or empty string as a key.
            Value = value;
        }

        /// <summary>
        /// Create a new instance of CurveFilterSectionItemStringKeyEntity
        /// </summary>
        /// <param name="value">The value to be used as a key.</param>
        /// <param name="isMissingInjection"><c>true</c> if the sensorgram has no injection marks; <c>false</c> otherwise.</param>
        /// <returns>CurveFilterSectionItemStringKeyEntity instance.</returns>
        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
        {
            // The IsMissingInjection setter is internal. Code outside this assembly can only set
            // the flag through this factory, not through an object initializer on the public
            // constructor.
            return new CurveFilterSectionItemStringKeyEntity(value)
            {
                IsMissingInjection = isMissingInjection
            };
        }

        /// <summary>
        /// Gets the key value
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
