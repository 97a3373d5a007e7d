/*
 * Extends a grouping choice with an injection grouping type; the constructor passes the inclusion
 * flag and choice type to the base and leaves IsEnabled unset.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class InjectionGroupingChoiceEntity: GroupingChoiceEntity
    {
        /// <summary>
        /// Unlike the base, this type has no parameterless constructor.
        /// </summary>
        public InjectionGroupingChoiceEntity(
            bool isIncluded, 
            GroupingChoiceType groupingChoiceType,
            // ReSharper disable once SuggestBaseTypeForParameter
            InjectionGroupingType injectionGroupingType)
            : base(isIncluded, groupingChoiceType)
        {
            InjectionGroupingType = injectionGroupingType;
        }

        [DataMember]
        public InjectionGroupingType InjectionGroupingType { get; set; }
    }
}
