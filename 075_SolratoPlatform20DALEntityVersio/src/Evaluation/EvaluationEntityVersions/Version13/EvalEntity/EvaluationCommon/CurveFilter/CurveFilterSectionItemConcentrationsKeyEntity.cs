/*
 * A filter item key whose value is a set of concentrations with a unit, serialized as a data
 * contract. The constructor is private, so instances come only from the static factory. The
 * factory also sets IsMissingInjection, which it can do because the base class's setter is
 * internal to the assembly.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {
        private CurveFilterSectionItemConcentrationsKeyEntity(

            CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemConcentrationsKeyEntity
            CreateCurveFilterSectionItemConcentrationsKeyEntity(
            CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemConcentrationsKeyEntity(value) { IsMissingInjection=isMissingInjection};
        }

        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }


    }
}
