/*
 * A grouping choice that also records which injection grouping type it refers to.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        /// <summary>
        /// Forwards the inclusion flag and the choice type to the base constructor. There is no
        /// parameterless constructor, which DataContractSerializer does not need.
        /// </summary>
        public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType)
        : base(isIncluded, groupingChoiceType)
        {
            InjectionGroupingType = injectionGroupingType;
        }

        [DataMember]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
