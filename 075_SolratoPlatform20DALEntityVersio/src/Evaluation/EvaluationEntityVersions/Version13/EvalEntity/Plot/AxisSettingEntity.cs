using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
  /// <summary>
  /// Axis Setting.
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
    /// <summary>
    /// The current axis source for the axis.
    /// </summary>
    [DataMember]
    public AxisSourceDal AxisSource { get; set; }

    /// <summary>
    /// The currently selected report point.
    /// </summary>
    [DataMember]
    public ReportPointKeyEntity SelectedReportPoint { get; set; }

    /// <summary>
    /// The selected response type.
    /// </summary>
    [DataMember]
    public ResponseTypeDal SelectedResponseType { get; set; }

    /// <summary>
    /// The currently selecte column source.
    /// </summary>
    [DataMember]
    public CurveSourceEntity SelectedColumn { get; set; }

    /// <summary>
    /// The order of the combination ( for the combination source).
    /// </summary>
    [DataMember]
    public CombinationOrderDal SelectedCombination { get; set; }
  }
}
