/*
 * Stores one grouping choice as a choice type and two flags, all marked as data members so they
 * are written and read by the data-contract serializer. The parameterless constructor leaves every
 * member at its default, and the other constructor sets two of the three.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveGrouping
{
    /// <summary>
    /// Describes a grouping choice. Not every possible choice has a counter part in view/excel. 
    /// </summary>
    [DataContract]
    public class GroupingChoiceEntity
    {
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

#pragma warning disable S1186 // Methods should not be empty
        public GroupingChoiceEntity()
#pragma warning restore S1186 // Methods should not be empty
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
