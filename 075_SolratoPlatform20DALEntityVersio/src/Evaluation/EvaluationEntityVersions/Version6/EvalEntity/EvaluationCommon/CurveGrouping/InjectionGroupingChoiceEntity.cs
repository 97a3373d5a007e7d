/*
 * Extends a grouping choice with an injection grouping type, which is serialized as a data
 * contract member.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    ///   Used for serialization. Do not remove!!
    /// </summary>
    [DataContract]
    public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
    {
        /// <summary>
        /// The base constructor sets the included flag and the choice type first; IsEnabled stays
        /// false.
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
