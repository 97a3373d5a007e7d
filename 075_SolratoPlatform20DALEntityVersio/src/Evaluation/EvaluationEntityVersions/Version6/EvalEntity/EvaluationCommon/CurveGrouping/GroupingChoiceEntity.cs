/*
 * Records one grouping choice type, with included and enabled flags, as a data contract.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    ///   Used for serialization. Do not remove!!
    /// </summary>
    [DataContract]
    public class GroupingChoiceEntity
    {
        /// <summary>
        /// Sets only the included flag and the type; IsEnabled stays false until assigned.
        /// </summary>
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }
    
        /// <summary>
        /// Leaves every member at its default, so GroupingChoiceType holds the enum's zero value.
        /// </summary>
        public GroupingChoiceEntity()
        {

        }

        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        [DataMember]
        public bool IsIncluded { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
