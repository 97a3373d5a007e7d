/*
 * Filter item key whose value is a concentrations array with a unit. The constructor is private,
 * so instances come only from the static factory. The factory also sets the IsMissingInjection
 * flag inherited from CurveFilterSectionItemKeyEntity.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [Serializable]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {
        private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value, 
			bool isMissingInjection)
        {
            // The object initializer can set IsMissingInjection because the base class setter is
            // internal to this assembly.
            return new CurveFilterSectionItemConcentrationsKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
    }
}
