/*
 * A grouping choice that also names an injection grouping type. The included flag and choice type
 * go to the base constructor, so IsEnabled stays false.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType)
        : base(isIncluded, groupingChoiceType)
        {
            InjectionGroupingType = injectionGroupingType;
        }

        [DataMember]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
