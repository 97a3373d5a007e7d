/*
 * Filter item key for a nullable int. The constructor sets only the value, and the static factory
 * adds the IsMissingInjection flag through an object initializer, using the base class's internal
 * setter.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [Serializable]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, 
			bool isMissingInjection)
        {
            return new CurveFilterSectionItemIntegerKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public int? Value { get; set; }
    }
}
