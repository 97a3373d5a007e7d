using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram
{
  /// <summary>
  /// The evaluation item for analysing sensorgrams.
  /// </summary>
  public class SensorgramEntity : EvaluationItemEntity
  {
    /// <summary>
    /// UI state of the sensorgram evaluation item .
    /// </summary>
    public SensorgramGuiStateEntity GuiState { get; set; }

    /// <summary>
    /// The CurveFilter to use.
    /// </summary>
    public CurveFilterEntity CurveFilterEntity { get; set; }

    /// <summary>
    /// Grouping properties.
    /// </summary>
    public GroupingEntity GroupingEntity { get; set; }

    /// <summary>
    /// The grouping mode.
    /// </summary>
    public SensorgramCurveGroupingModeDal GroupingMode { get; set; }

    /// <summary>
    /// All information concerning the charts.
    /// </summary>
    public ChartTabEntity ChartTabEntity { get; set; }

    /// <summary>
    /// Information about the marker selection stored by the user.
    /// </summary>
    public MarkerAssignmentsEntity MarkerAssignments { get; set; }

    /// <summary>
    /// Holds all Inject Variables and Response Injections.
    /// </summary>
    public VariableAndResponseInjectionsEntity VariableAndResponseInjections { get; set; }

    /// <summary>
    /// Information concerning the thumbnail settings.
    /// </summary>
    public ThumbnailSettingsEntity ThumbnailSettings { get; set; }

    /// <summary>
    /// Information concerning the table settings.
    /// </summary>
    public ColumnsEntity Columns { get; set; }

    /// <summary>
    /// Holds the ranges that should be removed for each curve.
    /// </summary>
    public RemoveRangesCurveSetEntity RemoveRangesCurveSetEntity { get; set; }
  }
}
