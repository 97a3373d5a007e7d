/*
 * Records which curve source supplies a plot's data labels. The DataContract and KnownType
 * attributes let the DataContractSerializer write and read any of the nine listed
 * CurveSourceEntity subclasses in SelectedDataLabelSource. Compared with AxisSettingEntity, the
 * list adds SubtractedCurvesPointSourceEntity and CurrentXValueSourceEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
	using System.Runtime.Serialization;

	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurvePointSource;

	[DataContract]
	[KnownType(typeof(GeneralVariableSourceEntity))]
	[KnownType(typeof(InjectVariableSourceEntity))]
	[KnownType(typeof(ReportPointSourceEntity))]
	[KnownType(typeof(UserDefinedVariableSourceEntity))]
	[KnownType(typeof(BoundaryValuesSourceEntity))]
	[KnownType(typeof(FormulaPointSourceEntity))]
	[KnownType(typeof(SubtractedCurvesPointSourceEntity))]
	[KnownType(typeof(CurrentXValueSourceEntity))]
	[KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
	public class DataLabelsEntity
	{
		/// <summary>
		/// Under DataContract only DataMember members are serialized, so this is the one stored
		/// field.
		/// </summary>
		[DataMember]
		public CurveSourceEntity SelectedDataLabelSource { get; set; }
	}
}
