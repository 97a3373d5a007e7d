/*
 * Serializable grouping choice made of a type, an include flag and an enabled flag. Neither
 * constructor sets IsEnabled, so it starts false and has to be set separately. The parameterless
 * constructor leaves every member at its default.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    [Serializable]
    public class GroupingChoiceEntity
    {
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        public GroupingChoiceEntity() { }

        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; } 
        [DataMember]
        public bool IsIncluded { get; set; }
        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
