/*
 * Holds the sensorgram-specific parts of an evaluation item template on top of
 * EvaluationItemBaseTemplateModel: GUI state, variable and response injections, curve filter,
 * grouping, thumbnail settings, curve subtraction, chart settings and table columns. All members
 * are plain settable properties with no logic. The reference-typed ones stay null until assigned,
 * and GroupingMode defaults to Channel, the first member of SensorgramCurveGroupingMode.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState.Template;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template
{
  public class SensorgramTemplateModel : EvaluationItemBaseTemplateModel
  {
    /// <summary>
    /// The sensorgram GUI-state template, whose dashboard lookups need exactly one element per
    /// identifier.
    /// </summary>
    public SensorgramGuiStateTemplateModel GuiState { get; set; }

    public VariableAndResponseInjectionsTemplateModel VariableAndResponseInjections { get; set; }

    public CurveFilterTemplateModel CurveFilterModel { get; set; }

    public GroupingTemplateModel GroupingModel { get; set; }

    public SensorgramCurveGroupingMode GroupingMode { get; set; }

    public ThumbnailSettingsTemplateModel ThumbnailSettings { get; set; }

    public CurveSubtractionTemplateModel CurveSubtractionModel { get; set; }

    public SensorgramChartTemplateModel SensorgramChartModel { get; set; }

    public ColumnsTemplateModel ColumnsModel { get; set; }
  }
}
