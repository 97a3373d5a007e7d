/*
 * Wraps a nullable int as a curve filter item key for data contract serialization; a null value is
 * stored as is.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    ///   Used for serialization. Do not remove!!
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        /// <summary>
        /// Sets IsMissingInjection through the base type's internal setter in an object
        /// initializer; the plain constructor leaves it false.
        /// </summary>
        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemIntegerKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        [DataMember]
        public int? Value { get; set; }
    }
}
