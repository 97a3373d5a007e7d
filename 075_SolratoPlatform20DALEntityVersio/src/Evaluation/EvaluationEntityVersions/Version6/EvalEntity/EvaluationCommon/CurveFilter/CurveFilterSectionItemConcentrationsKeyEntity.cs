using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    ///   Used for serialization
    ///   It is probably not the best solution to have two separate classes for <see cref = "CurveFilterSectionItemConcentrationsKeyValueEntity" /> and 
    ///   <see cref="CurveFilterSectionItemConcentrationsKeyEntity" /> but I did not come over a better solution. 
    ///   One problem is that the DataMember needs to have a setter.
    ///   Do not remove either DataMember!!
    /// </summary>
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Private so creation goes through the factory, which also sets IsMissingInjection.
        /// </summary>
        private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemConcentrationsKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
    }
}
