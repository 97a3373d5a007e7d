/*
 * Describes one grouping choice, its type and whether it is included and enabled.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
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

		/// <summary>
		/// No constructor sets this, so it starts false until assigned.
		/// </summary>
		[DataMember]
		public bool IsEnabled { get; set; }
	}
}
