/*
 * Wraps a string as a curve filter item key for data contract serialization; null is stored
 * unchanged.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    ///   Used for serialization. Do not remove!!
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Applies IsMissingInjection after construction through the internal setter; the
        /// constructor alone leaves it false.
        /// </summary>
        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemStringKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        [DataMember]
        public string Value { get; set; }
    }
}
