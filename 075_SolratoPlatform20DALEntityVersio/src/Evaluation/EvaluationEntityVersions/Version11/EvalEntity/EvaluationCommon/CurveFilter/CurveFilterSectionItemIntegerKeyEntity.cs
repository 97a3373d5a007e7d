using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Entity object that contains all parameters which may be included in a section item
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// The constructor sets only Value, so IsMissingInjection stays false. Use the factory
        /// method when the missing-injection flag must be set.
        /// </summary>
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        /// <summary>
        /// Create a CurveFilterSectionItemIntegerKeyEntity
        /// </summary>
        /// <param name="value">int?</param>
        /// <param name="isMissingInjection">bool</param>
        /// <returns>CurveFilterSectionItemIntegerKeyEntity</returns>
        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(
            int? value, bool isMissingInjection)
        {
            // This factory is needed because the IsMissingInjection setter is internal, so callers
            // in other assemblies cannot set the flag directly.
            return new CurveFilterSectionItemIntegerKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        /// <summary>
        /// Value is nullable, so null is a valid stored key and is serialized as such.
        /// </summary>
        [DataMember]
        public int? Value { get; set; }
    }
}
