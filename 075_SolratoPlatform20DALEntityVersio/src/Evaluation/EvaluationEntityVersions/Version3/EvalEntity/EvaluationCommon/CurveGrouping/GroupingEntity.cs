#pragma warning disable 1591

#region Using directives

using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection;
using System.Runtime.Serialization;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
#pragma warning disable 618
	/// <summary>
	/// Definition used for grouping. Any selected group will produce own group.
	/// This definition can be exported (serialized).
	/// </summary>
	[DataContract]
	[KnownType(typeof(InjectionGroupingChoiceEntity))]
	[KnownType(typeof(UserDefinedVariableGroupingChoiceEntity))]
	public class GroupingEntity
	{
		/// <summary>
		/// Creates a grouping entity instance.
		/// </summary>
		public GroupingEntity()
		{
			// The collections are created here because their setters are private, so callers can
			// only fill them and never replace them.
			GroupingChoices = new List<GroupingChoiceEntity>();
			// Maps a curve group key to its selection state, so the selection survives even when
			// the groups themselves are rebuilt.
			IsCurveGroupKeySelected = new Dictionary<string, bool>();
		}

		[DataMember]
		public List<GroupingChoiceEntity> GroupingChoices { get; private set; }

		[DataMember]
		public Dictionary<string, bool> IsCurveGroupKeySelected { get; private set; }

		/// <summary>
		/// Has no DataMember attribute, so this list is not serialized.
		/// </summary>
		public List<InjectionGroupingType> InjectionGroupingTypes { get; set; }
	}
#pragma warning restore 618
}
