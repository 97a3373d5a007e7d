/*
 * A serializable on/off choice for one grouping type, with separate flags for whether it is
 * included and whether it is enabled.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContractAttribute]
    public class GroupingChoiceEntity
    {
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        /// <summary>
        /// Leaves both flags false and the type at its enum default. No constructor here sets
        /// IsEnabled.
        /// </summary>
        public GroupingChoiceEntity()
        {
        }

        [DataMemberAttribute]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        [DataMemberAttribute]
        public bool IsIncluded { get; set; }


        [DataMemberAttribute]
        public bool IsEnabled { get; set; }
    }
}
