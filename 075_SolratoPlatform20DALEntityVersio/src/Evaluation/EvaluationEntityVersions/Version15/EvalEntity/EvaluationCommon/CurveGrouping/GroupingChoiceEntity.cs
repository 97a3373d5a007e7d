/*
 * Serializable choice of one grouping type, with flags for whether it is included and whether it
 * is enabled.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping
{
    [DataContract]
    public class GroupingChoiceEntity
	{
		/// <summary>
		/// IsEnabled has no parameter here and starts false.
		/// </summary>
		public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
		{
			IsIncluded = isIncluded;
			GroupingChoiceType = groupingChoiceType;
		}

		/// <summary>
		/// Leaves GroupingChoiceType at its enum default and both flags false.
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
