/*
 * Data contract for one grouping choice: its choice type and whether it is included or enabled.
 * The DataContract serializer writes only the three DataMember properties. The parameterless
 * constructor leaves all three at their defaults.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class GroupingChoiceEntity
    {
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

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
