/*
 * A grouping choice that also records which injection grouping type it applies to; it hands the
 * shared fields to the base constructor.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        /// <summary>
        /// The class declares no parameterless constructor, so code that creates one must supply
        /// all three values.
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
