using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// One grouping option and whether it is included.
    /// </summary>
    [DataContract]
    public class GroupingChoiceEntity
    {
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }
        public GroupingChoiceEntity()
        { }
        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }
        [DataMember]
        public bool IsIncluded { get; set; }
        /// <summary>
        /// This property is not set by the entity manager, but is only used as part of the view model.
        /// </summary>
        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
