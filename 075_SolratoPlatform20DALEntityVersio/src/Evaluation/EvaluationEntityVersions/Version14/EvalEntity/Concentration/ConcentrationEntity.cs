/*
 * Persisted state of a concentration evaluation item, held as plain properties: visibility flags
 * for the view, the curve filter, grouping, marker and injection settings, the chosen report point
 * and calibration options, per-group calibration data and results, and the settings of three
 * concentration charts and one sensorgram chart. Nothing here computes a value. Each property is
 * an auto-property that keeps its default until a caller or a serializer sets it.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
  /// <summary>
  /// The evaluation item for analysing concentrations.
  /// </summary>
  public class ConcentrationEntity : EvaluationItemEntity
  {
    public ConcentrationGuiStateEntity GuiState { get; set; }

    public CurveFilterEntity CurveFilterEntity { get; set; }

    public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

    public GroupingEntity GroupingEntity { get; set; }

    public MarkerAssignmentsEntity MarkerAssignments { get; set; }

    public ConcentrationGroupingModeDal GroupingMode { get; set; }

    public ReportPointKeyEntity SelectedReportPoint { get; set; }

    /// <summary>
    /// One entry per concentration group. Each entry holds that group's calibration curves,
    /// normalizations, trends, and sample and control sample points.
    /// </summary>
    public List<ConcentrationGroupEntity> ConcentrationGroups { get; set; }

    public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }

    public MeasuredValueTypeDal MeasuredValueType { get; set; }

    public CalibrationCurveTypeDal CalibrationCurveType { get; set; }

    public ColumnsEntity Columns { get; set; }

    public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

    /// <summary>
    /// The same chart entity type is used three times, once each for the calibration, control
    /// sample and sample charts.
    /// </summary>
    public ConcentrationChartEntity CalibrationChartSettings { get; set; }

    public ConcentrationChartEntity ControlSampleChartSettings { get; set; }

    public ConcentrationChartEntity SampleChartSettings { get; set; }

    /// <summary>
    /// This sensorgram chart setting sits next to the three concentration chart settings.
    /// </summary>
    public SensorgramChartEntity SensorgramChart { get; set; }
  }
}
