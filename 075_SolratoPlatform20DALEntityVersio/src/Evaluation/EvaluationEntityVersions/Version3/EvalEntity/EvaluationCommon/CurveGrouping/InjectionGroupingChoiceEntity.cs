/*
 * Extends a grouping choice with an injection grouping type. The constructor passes the include
 * flag and choice type to the base class and then stores the injection type; all three are
 * DataContract members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
	[DataContract]
	public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
	{
		public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType)
			: base(isIncluded, groupingChoiceType)
		{
			InjectionGroupingType = injectionGroupingType;
		}

		[DataMember]
		public InjectionGroupingType InjectionGroupingType { get; set; }
	}
}
