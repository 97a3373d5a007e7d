/*
 * Describes one plot axis: the source that feeds it, the chosen report point, the response type,
 * the data column and the combination order. SelectedColumn is typed as the base
 * CurveSourceEntity, so the KnownType list names the derived source entities that the
 * DataContractSerializer may meet there.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource;

	using System.Runtime.Serialization;

	/// <summary>
	/// DataContractSerializer throws on a derived type it does not know, so any new source subclass
	/// used as an axis column must also be listed here.
	/// </summary>
	[DataContract]
	[KnownType(typeof(GeneralVariableSourceEntity))]
	[KnownType(typeof(InjectVariableSourceEntity))]
	[KnownType(typeof(ReportPointSourceEntity))]
	[KnownType(typeof(UserDefinedVariableSourceEntity))]
	[KnownType(typeof(BoundaryValuesSourceEntity))]
	[KnownType(typeof(FormulaPointSourceEntity))]
	[KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
	public class AxisSettingEntity
	{
		[DataMember]
		public AxisSourceDal AxisSource { get; set; }

		[DataMember]
		public ReportPointKeyEntity SelectedReportPoint { get; set; }

		[DataMember]
		public ResponseTypeDal SelectedResponseType { get; set; }

		[DataMember]
		public CurveSourceEntity SelectedColumn { get; set; }

		[DataMember]
		public CombinationOrderDal SelectedCombination { get; set; }
	}
}
