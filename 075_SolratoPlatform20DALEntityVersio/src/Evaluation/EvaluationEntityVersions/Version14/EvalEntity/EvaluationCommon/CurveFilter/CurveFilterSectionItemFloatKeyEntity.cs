/*
 * Filter item key for a nullable float, so null is a valid key value. The public constructor
 * leaves IsMissingInjection false. The static factory also sets that flag, which works because the
 * base class setter is internal.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [Serializable]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, 
			bool isMissingInjection)
        {
            return new CurveFilterSectionItemFloatKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public float? Value { get; set; }
    }
}
