using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Represents a CurveFilterSectionItemIntegerKey.
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CurveFilterSectionItemIntegerKeyEntity"/> class.
        /// </summary>
        /// <param name="value">The only value to be used as a key.</param>
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            // Null is a valid key value, so a filter item can be keyed by "no value" as well as by
            // a number.
            Value = value;
        }

        /// <summary>
        /// Create a new instance of CurveFilterSectionItemIntegerKeyEntity
        /// </summary>
        /// <param name="value">The value to be used as a key.</param>
        /// <param name="isMissingInjection"><c>true</c> if the sensorgram has no injection marks; <c>false</c> otherwise.</param>
        /// <returns>CurveFilterSectionItemIntegerKeyEntity instance.</returns>
        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
        {
            // The IsMissingInjection setter is internal. Code outside this assembly can only set
            // the flag through this factory, not through an object initializer on the public
            // constructor.
            return new CurveFilterSectionItemIntegerKeyEntity(value)
            {
                IsMissingInjection = isMissingInjection
            };
        }

        /// <summary>
        /// Gets the key value
        /// </summary>
        [DataMember]
        public int? Value { get; set; }
    }
}
