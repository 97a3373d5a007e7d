/*
 * One sort rule for a table: a column source plus an Inverted flag, serialized as a data contract.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table
{
	/// <summary>
	/// Source is declared as the abstract CurveSourceEntity, so every runtime type it may hold has
	/// to be resolvable from these known types or those declared on CurveSourceEntity.
	/// </summary>
	[DataContract]
	[KnownType(typeof(EpitopeBinningColumnSourceEntity))]
	[KnownType(typeof(Ec50ResultColumnEntity))]
	[KnownType(typeof(Ec50SettingColumnEntity))]
	[KnownType(typeof(PlaSettingsColumnEntity))]
	[KnownType(typeof(PlaResultColumnEntity))]
	[KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
	[KnownType(typeof(BoundaryValuesSourceEntity))]
	[KnownType(typeof(CurrentXValueSourceEntity))]
	[KnownType(typeof(FormulaPointSourceEntity))]
	[KnownType(typeof(GeneralVariableSourceEntity))]
	[KnownType(typeof(ReportPointSourceEntity))]
	[KnownType(typeof(UserDefinedVariableSourceEntity))]
	public class SortOrderEntity
	{
		[DataMember]
		public bool Inverted {  get; set; }
		
		/// <summary>
		/// Not set by the class, so it is null until assigned.
		/// </summary>
		[DataMember]
		public CurveSourceEntity Source {  get; set; }
	}
}
