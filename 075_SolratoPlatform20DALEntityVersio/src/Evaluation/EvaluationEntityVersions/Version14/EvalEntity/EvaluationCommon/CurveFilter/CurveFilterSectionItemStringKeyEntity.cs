/*
 * Filter item key that holds a string value, which may be null or empty. The public constructor
 * leaves IsMissingInjection false. CreateCurveFilterSectionItemStringKeyEntity builds the same
 * object and then sets that flag in its initializer.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [Serializable]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, 
			bool isMissingInjection)
        {
            return new CurveFilterSectionItemStringKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public string Value { get; set; }
    }
}
