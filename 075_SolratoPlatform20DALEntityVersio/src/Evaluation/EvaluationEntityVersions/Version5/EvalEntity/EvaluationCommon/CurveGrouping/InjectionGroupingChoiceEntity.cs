/*
 * A grouping choice that also records which injection grouping type it applies to. It passes the
 * inclusion flag and choice type to the base constructor.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContractAttribute]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType) : base(isIncluded, groupingChoiceType)
        {
            InjectionGroupingType = injectionGroupingType;
        }

        [DataMemberAttribute]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
