/*
 * A serializable grouping option made of its choice type, an include flag and an enabled flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class GroupingChoiceEntity
    {
        /// <summary>
        /// IsEnabled is not set here, so it starts as false.
        /// </summary>
        public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
        {
            IsIncluded = isIncluded;
            GroupingChoiceType = groupingChoiceType;
        }

        /// <summary>
        /// Leaves all three properties at their defaults: the first enum value, false and false.
        /// </summary>
        public GroupingChoiceEntity()
        {
        }

        #region properties

        [DataMember]
        public GroupingChoiceType GroupingChoiceType { get; set; }

        [DataMember]
        public bool IsIncluded { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        #endregion
    }
}
