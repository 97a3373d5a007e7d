/*
 * Serializable base for one grouping option. It records which GroupingChoiceType the option is,
 * and holds an inclusion flag and an enabled flag. Subclasses in this namespace add
 * injection-related data.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class GroupingChoiceEntity
    {
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        /// <summary>
        /// Both flags start false here. The two-argument constructor never sets IsEnabled, so that
        /// flag also starts false there.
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
