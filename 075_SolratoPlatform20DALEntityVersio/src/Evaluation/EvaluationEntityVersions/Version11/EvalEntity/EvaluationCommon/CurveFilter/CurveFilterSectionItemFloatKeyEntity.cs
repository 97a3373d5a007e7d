using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Entity object that contains all parameters which may be included in a section item
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// The constructor sets only Value, so IsMissingInjection stays false. Use the factory
        /// method when the missing-injection flag must be set.
        /// </summary>
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        /// <summary>
        /// Create a CurveFilterSectionItemFloatKeyEntity
        /// </summary>
        /// <param name="value">float?</param>
        /// <param name="isMissingInjection">bool</param>
        /// <returns>CurveFilterSectionItemFloatKeyEntity</returns>
        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
        {
            // This factory exists because the IsMissingInjection setter is internal, so code
            // outside this assembly cannot set it in an object initializer.
            return new CurveFilterSectionItemFloatKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        /// <summary>
        /// Value is nullable, so a key can be stored with no numeric value at all.
        /// </summary>
        [DataMember]
        public float? Value { get; set; }
    }
}
