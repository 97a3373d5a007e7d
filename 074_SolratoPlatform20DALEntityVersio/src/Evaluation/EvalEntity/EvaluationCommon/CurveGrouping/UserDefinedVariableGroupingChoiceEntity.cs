/*
 * Extends the injection grouping choice with a user-defined variable key. That makes it the third
 * level under GroupingChoiceEntity.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
	[DataContract]
	public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
	{
		/// <summary>
		/// Chains through InjectionGroupingChoiceEntity to GroupingChoiceEntity, so IsEnabled still
		/// starts false.
		/// </summary>
		public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey)
			: base(isIncluded, groupingChoiceType, injectionGroupingType)
		{
			UserDefinedVariableKey = userDefinedVariableKey;
		}

		[DataMember]
		public string UserDefinedVariableKey { get; set; }
	}
}
