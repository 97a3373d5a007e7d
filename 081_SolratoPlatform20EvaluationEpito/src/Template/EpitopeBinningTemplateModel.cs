/*
 * Carries every section of an epitope binning template as a settable property, on top of the
 * common item template fields. It is the in-between form that the mapper fills from storage and
 * that the applier copies onto an evaluation.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    public class EpitopeBinningTemplateModel : EvaluationItemBaseTemplateModel
    {
        public EpitopeBinningGuiStateTemplateModel GuiState { get; set; }
        public CurveFilterTemplateModel CurveFilter { get; set; }
        public GroupingTemplateModel GroupingModel { get; set; }
        public EpitopeBinningCurveGroupingMode GroupingMode { get; set; }
        /// <summary>
        /// Read twice by the applier: once to assign injections and again by the grouping step.
        /// </summary>
        public EpitopeBinningAssignableInjectionsTemplateModel AssignableInjections { get; set; }
        /// <summary>
        /// When its Groups list is empty, the applier resets the evaluation to default boundaries
        /// instead.
        /// </summary>
        public EpitopeBinningTemplateSensorgramModel EpitopeBinningTemplateSensorgramModel { get; set; }
        public EpitopeBinningCurveSubtractionTemplateModel EpitopeBinningCurveSubtractionTemplateModel { get; set; }
        public ColumnsTemplateModel Columns { get; set; }
        public ThumbnailSettingsTemplateModel ThumbnailSettings { get; set; }
        public EpitopeBinningBinSettingsTemplateModel BinSettings { get; set; }
        public EpitopeBinningHeatMapTemplateModel HeatMap { get; set; }
        public EpitopeBinningBinChartTemplateModel BinChart { get; set; }
        /// <summary>
        /// Assigned straight onto the evaluation's antibody name model by the applier.
        /// </summary>
        public AntibodyNameSetting AntibodyNameSetting { get; set; }
    }
}
