/*
 * Filter item key holding an optional float value.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Leaves IsMissingInjection false; use the factory below to set it.
        /// </summary>
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        /// <summary>
        /// Builds the same key and also sets IsMissingInjection, whose internal setter is reachable
        /// from here.
        /// </summary>
        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemFloatKeyEntity(value){IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public float? Value { get; set; }
    }
}
