/*
 * Holds the list of grouping choices and a map from curve group key to selected state. Both
 * collections are created in the constructor.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
	/// <summary>
	/// GroupingChoices is typed by the base class, so both subclasses are listed for the
	/// serializer.
	/// </summary>
	[DataContract]
	[KnownType(typeof(InjectionGroupingChoiceEntity))]
	[KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
	public class GroupingEntity
	{
		/// <summary>
		/// The private setters mean callers change the contents of these collections but cannot
		/// replace them. InjectionGroupingTypes is not created here and stays null until set.
		/// </summary>
		public GroupingEntity()
		{
			GroupingChoices = new List<GroupingChoiceEntity>();
			IsCurveGroupKeySelected = new Dictionary<string, bool>();
		}

		[DataMember]
		public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

		[DataMember]
		public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

		public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
	}
}
