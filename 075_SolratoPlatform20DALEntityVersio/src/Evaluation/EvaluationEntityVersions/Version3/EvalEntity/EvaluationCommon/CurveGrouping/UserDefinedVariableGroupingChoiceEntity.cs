/*
 * Narrows an injection grouping choice to one user-defined variable identified by its key. The
 * constructor forwards its first three arguments down the chain to GroupingChoiceEntity and stores
 * the key as a DataContract member. GroupingEntity lists this type as a known type, so it can be
 * serialized inside GroupingChoices.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
	[DataContract]
	public class UserDefinedVariableGroupingChoiceEntity : InjectionGroupingChoiceEntity
	{
		public UserDefinedVariableGroupingChoiceEntity(bool isIncluded, GroupingChoiceType groupingChoiceType, InjectionGroupingType injectionGroupingType, string userDefinedVariableKey)
			: base(isIncluded, groupingChoiceType, injectionGroupingType)
		{
			UserDefinedVariableKey = userDefinedVariableKey;
		}

		/// <summary>
		/// Gets or sets the user defined variable key.
		/// </summary>
		[DataMember]
		public string UserDefinedVariableKey { get; set; }
	}
}
