using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot
{
  /// <summary>
  /// Represents the data labels of a distribution plot.
  /// </summary>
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
    /// <summary>selected data label source. </summary>
    [DataMember]
    public CurveSourceEntity SelectedDataLabelSource { get; set; }
  }
}
