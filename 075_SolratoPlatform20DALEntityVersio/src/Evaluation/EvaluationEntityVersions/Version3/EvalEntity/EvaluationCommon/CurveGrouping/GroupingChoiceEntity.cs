using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
	/// <summary>
	/// The type represents choice of the possible grouping.
	/// Used to create an automatic group.
	/// </summary>
	[DataContract]
	public class GroupingChoiceEntity
	{
		/// <summary>
		/// IsEnabled is left false here, so a caller has to set it explicitly.
		/// </summary>
		public GroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType)
		{
			IsIncluded = isIncluded;
			GroupingChoiceType = groupingChoiceType;
		}

		/// <summary>
		/// Parameterless constructor, needed for code that creates instances without arguments.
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
