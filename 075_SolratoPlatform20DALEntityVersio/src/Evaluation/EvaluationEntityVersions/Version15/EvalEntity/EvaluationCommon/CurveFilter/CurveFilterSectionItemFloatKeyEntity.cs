/*
 * Filter key holding an optional float value; null is accepted and stored as is.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        /// <summary>
        /// Same as the constructor, plus the IsMissingInjection flag, which only code in this
        /// assembly can set.
        /// </summary>
        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value,
        bool isMissingInjection) => new CurveFilterSectionItemFloatKeyEntity(value) { IsMissingInjection = isMissingInjection };

        [DataMember]
        public float? Value { get; set; }
    }
}
