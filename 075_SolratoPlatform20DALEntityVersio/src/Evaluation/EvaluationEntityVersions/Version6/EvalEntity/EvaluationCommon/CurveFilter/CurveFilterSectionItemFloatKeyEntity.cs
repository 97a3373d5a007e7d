/*
 * Wraps a nullable float as a curve filter item key for data contract serialization.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    ///   Used for serialization. Do not remove!!
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        /// <summary>
        /// Only this factory sets IsMissingInjection, through the base type's internal setter in an
        /// object initializer; the plain constructor leaves it false.
        /// </summary>
        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemFloatKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        [DataMember]
        public float? Value { get; set; }
    }
}
