/*
 * Describes one sort step of a table: the curve source to sort by and whether its order is
 * inverted. Also defines the source type for user-defined variables.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Table
{
	/// <summary>
	/// Source is typed as the abstract base, so the concrete source types it may hold are listed
	/// for the serializer.
	/// </summary>
	[DataContract]
	[KnownType(typeof(GeneralVariableSourceEntity))]
	[KnownType(typeof(ReportPointSourceEntity))]
	[KnownType(typeof(UserDefinedVariableSourceEntity))]
	[KnownType(typeof(BoundaryValuesSourceEntity))]
	[KnownType(typeof(FormulaPointSourceEntity))]
	[KnownType(typeof(CurrentXValueSourceEntity))]
	public class SortOrderEntity
	{
		[DataMember]
		public bool Inverted { get; set; }

		[DataMember]
		public CurveSourceEntity Source { get; set; }
	}
	/// <summary>
	/// Finds a user-defined variable by its injection together with its name; IsNumeric records
	/// whether its values are numbers or text.
	/// </summary>
	public class UserDefinedVariableSourceEntity : CurveSourceEntity
	{
		public EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity InjectionTypeAndIndexModel { get; set; }

		public string Name { get; set; }

		public bool IsNumeric { get; set; }
	}
}
