/*
 * Table column layout: an ordered list of column sources and a list of sort rules, serialized as a
 * data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table
{
	/// <summary>
	/// Columns holds the abstract CurveSourceEntity, so the serializer needs each concrete source
	/// type listed here to read them back.
	/// </summary>
	[DataContract]
	[KnownType(typeof(BoundaryValuesSourceEntity))]
	[KnownType(typeof(ConcentrationColumnSourceEntity))]
	[KnownType(typeof(CurrentXValueSourceEntity))]
	[KnownType(typeof(EpitopeBinningColumnSourceEntity))]
	[KnownType(typeof(EpitopeBinningHeatMapColumnSourceEntity))]
	[KnownType(typeof(FormulaPointSourceEntity))]
	[KnownType(typeof(GeneralVariableSourceEntity))]
	[KnownType(typeof(InjectVariableSourceEntity))]
	[KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
	[KnownType(typeof(ReportPointSourceEntity))]
	[KnownType(typeof(SubtractionCurvePointSourceEntity))]
	[KnownType(typeof(UserDefinedVariableSourceEntity))]
	public class ColumnsEntity
	{
		/// <summary>
		/// Both lists start empty for new instances; deserialized instances get lists only from the
		/// data, since the serializer skips constructors.
		/// </summary>
		public ColumnsEntity()
		{
			Columns = new List<CurveSourceEntity>();
			SortOrder = new List<SortOrderEntity>();
		}

		[DataMember]
		public List<CurveSourceEntity> Columns { get; set; }
		
		/// <summary>
		/// Each entry pairs a column source with an Inverted flag.
		/// </summary>
		[DataMember]
		public List<SortOrderEntity> SortOrder { get; set; }
	}
}
