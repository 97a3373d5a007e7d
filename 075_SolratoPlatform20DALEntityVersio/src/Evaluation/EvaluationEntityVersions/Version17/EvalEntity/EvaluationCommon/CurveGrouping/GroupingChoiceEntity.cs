/*
 * One grouping choice with its type and include flag. The parameterless constructor leaves every
 * member at its default. Neither constructor sets IsEnabled, so it stays false until assigned.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping {
    [DataContract]
    public class GroupingChoiceEntity {
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType) {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        public GroupingChoiceEntity() {
        }

        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        [DataMember]
        public bool IsIncluded { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }
    }
}
