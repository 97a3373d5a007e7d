/*
 * Grouping choice that also records an injection grouping type. It passes the include flag and
 * choice type to the base constructor, and GroupingEntity lists it as a known type for
 * serialization.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping {
    [DataContract]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity {
        public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType) : base(isIncluded, groupingChoiceType) {
            InjectionGroupingType = injectionGroupingType;
        }

        [DataMember]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
