/*
 * Holds a plot template as one settings object per plot section, added to the base evaluation item
 * template fields. PlotTemplateMapper fills it from a stored entity and writes it back,
 * PlotTemplateApplier pushes it onto a live plot model, and PlotMethodCreatorMapper reads it per
 * group or narrows it to one group. The properties are settable and unchecked here, so null
 * sections reach whichever mapper or applier reads them.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    public class PlotTemplateModel : EvaluationItemBaseTemplateModel
    {
        public PlotGuiStateTemplateModel GuiState { get; set; }

        public VariableAndResponseInjectionsTemplateModel VariableAndResponseInjections { get; set; }

        public CurveFilterTemplateModel CurveFilterModel { get; set; }

        public GroupingTemplateModel GroupingModel { get; set; }

        /// <summary>
        /// The applier compares this value with ChannelByChannel to pick the flag it passes to both
        /// axis settings steps.
        /// </summary>
        public PlotCurveGroupingMode GroupingMode { get; set; }

        public ThumbnailSettingsTemplateModel ThumbnailSettings { get; set; }

        public ChartSettingsTemplateModel ChartSettingsModel { get; set; }

        public RightAxisSettingsTemplateModel RightAxisSettings { get; set; }

        public ReportPointAdjustmentTemplateModel ReportPointAdjustmentModel { get; set; }

        public ColumnsTemplateModel ColumnsModel { get; set; }

        public AxisSettingsTemplateModel AxisSettings { get; set; }

        /// <summary>
        /// Both BoundariesSettings and CurveAnalysisModel are read by PlotGroupTemplateModel, and
        /// their lists are trimmed in place by PrepareMethod.
        /// </summary>
        public BoundariesTemplateModel BoundariesSettings { get; set; }

        public SensorgramChartTemplateModel SensorgramChartModel { get; set; }

        public ChartCaptionTemplateModel ChartCaptionModel { get; set; }

        public DataLabelsTemplateModel DataLabelsModel { get; set; }

        /// <summary>
        /// Its CurveAnalysisMode decides whether the per-group views read PLA limits at all.
        /// </summary>
        public CurveAnalysisSettingTemplateModel CurveAnalysisModel { get; set; }

        public BlsMachineLearningTemplateModel BlsMachineLearningModel { get; set; }
    }
}
