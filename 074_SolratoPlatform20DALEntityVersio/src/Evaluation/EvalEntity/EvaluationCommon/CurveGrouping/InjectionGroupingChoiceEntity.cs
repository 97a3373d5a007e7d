/*
 * Adds an injection grouping type to a grouping choice.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
	[DataContract]
	public class InjectionGroupingChoiceEntity : GroupingChoiceEntity
	{
		/// <summary>
		/// Passes the included flag and choice type to the base. IsEnabled is left false.
		/// </summary>
		public InjectionGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType)
			: base(isIncluded, groupingChoiceType)
		{
			InjectionGroupingType = injectionGroupingType;
		}

		[DataMember]
		public InjectionGroupingType InjectionGroupingType { get; set; }
	}
}
