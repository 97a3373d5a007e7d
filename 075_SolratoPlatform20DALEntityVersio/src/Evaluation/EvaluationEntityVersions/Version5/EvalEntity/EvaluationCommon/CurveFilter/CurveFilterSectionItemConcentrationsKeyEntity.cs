/*
 * A filter item key whose value is a set of concentrations together with their unit. Instances
 * come from the static factory, which runs the private constructor and then sets
 * IsMissingInjection through an object initializer.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContractAttribute]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {        
        /// <summary>
        /// Private, so code outside the class must go through the factory and supply
        /// IsMissingInjection there.
        /// </summary>
        private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value,
            bool isMissingInjection)
        {
            return new CurveFilterSectionItemConcentrationsKeyEntity(value)
            {
                IsMissingInjection = isMissingInjection
            };
        }

        [DataMemberAttribute]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
    }
}
