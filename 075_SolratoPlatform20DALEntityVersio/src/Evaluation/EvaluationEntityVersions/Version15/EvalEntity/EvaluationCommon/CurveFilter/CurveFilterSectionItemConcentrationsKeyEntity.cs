/*
 * Filter key whose value is a set of concentrations with their unit, one of the key kinds
 * registered on the abstract key base.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Private, so the factory below is the only way to create one, and every instance gets an
        /// explicit IsMissingInjection value.
        /// </summary>
        private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            Value = value;
        }

        /// <summary>
        /// Wraps the value and sets IsMissingInjection in the initializer. That works here because
        /// the setter is internal and this class is in the same assembly.
        /// </summary>
        public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(
            CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection) =>
            new CurveFilterSectionItemConcentrationsKeyEntity(value) {IsMissingInjection = isMissingInjection};

        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
    }
}
