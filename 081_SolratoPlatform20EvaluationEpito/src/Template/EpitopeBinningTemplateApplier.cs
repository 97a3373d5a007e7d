/*
 * Copies a stored epitope binning template onto a live evaluation model, one section after
 * another, logging through the given logger. Base item settings come first, then bin settings,
 * naming, GUI state and the curve filter. The assignable injections step then decides whether to
 * go on. After it come grouping, sensorgram boundaries, curve subtraction, heat map, thumbnails,
 * table columns and the bin chart, several of them followed by a call that rebuilds state derived
 * from what was just applied.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    public static class EpitopeBinningTemplateApplier
    {
        /// <summary>
        /// Returns false only when the assignable injections step fails; by then the earlier
        /// sections are already written to evaluationModel and are not rolled back.
        /// </summary>
        public static bool Apply(EpitopeBinningTemplateModel templateModel, EpitopeBinningModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException("templateModel");
            if (evaluationModel == null) throw new ArgumentNullException("evaluationModel");
            if (logger == null) throw new ArgumentNullException("logger");

            EvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel, logger);
            // Set after the base settings are applied, so later log entries carry the evaluation's
            // name as the template left it.
            logger.ItemName = evaluationModel.Name;

            EpitopeBinningBinSettingsTemplateApplier.Apply(templateModel.BinSettings, evaluationModel.BinSettingsModel);
            evaluationModel.AntibodyNameModel.NameSetting = templateModel.AntibodyNameSetting;
            EpitopeBinningGuiStateTemplateApplier.Apply(templateModel.GuiState, evaluationModel.GuiState, logger);
            CurveFilterTemplateApplier.Apply(templateModel.CurveFilter, evaluationModel.CurveFilterModel, logger);
            evaluationModel.CurveFilterModel.FilterChanged();
            evaluationModel.CurveFilterModel.UpdateInjectionFilterSectionItemsRelevance();

            if (!EpitopeBinningAssignableInjectionsTemplateApplier.Apply(
                templateModel.AssignableInjections, 
                evaluationModel.AssignableInjections, 
                evaluationModel.PrimaryAntibodyInjections, 
                evaluationModel.SecondaryAntibodyInjections, 
                evaluationModel.AntigenInjections, 
                logger))
            {
                return false;
            }

            // Grouping also reads the template's assignable injections, and runs only once their
            // assignment has succeeded.
            GroupingTemplateApplier.Apply(templateModel.GroupingModel, evaluationModel.GroupingModel, templateModel.AssignableInjections, logger);
            evaluationModel.GroupingMode = templateModel.GroupingMode;
            
            EpitopeBinningSensorgramTemplateApplier.Apply(templateModel.EpitopeBinningTemplateSensorgramModel, evaluationModel.EpitopeBinningSensorgramModel, logger);
            // A template without sensorgram groups carries no boundaries, so the evaluation falls
            // back to its default ones.
            if (!templateModel.EpitopeBinningTemplateSensorgramModel.Groups.Any())
            {
                evaluationModel.InitiateToDefaultBoundaries();
            }
            
            EpitopeBinningCurveSubtractionTemplateApplier.Apply(templateModel.EpitopeBinningCurveSubtractionTemplateModel, evaluationModel.EpitopeBinningCurveSubtractionModel, logger);
            // Subtracted curve groups are rebuilt right after the subtraction settings change.
            evaluationModel.CreateSubtractedCurveGroups();
            
            EpitopeBinningHeatMapTemplateApplier.Apply(templateModel.HeatMap, evaluationModel.HeatMapModel.SettingsModel);
            EpitopeBinningHeatMapTemplateApplier.Apply(templateModel.HeatMap, evaluationModel.HeatMapModel.MetadataProvider);
            
            ThumbnailSettingsTemplateApplier.Apply(templateModel.ThumbnailSettings, evaluationModel.ThumbnailSettingsModel, logger);
            var sourceStrategy = new EpitopeBinningCurveSourceTemplateMapper();
            // One source strategy instance serves both the columns and the bin chart; columns are
            // applied before the bin chart, which also receives the table model.
            ColumnsTemplateApplier.Apply(templateModel.Columns, evaluationModel.TableModel, sourceStrategy);
            EpitopeBinningBinChartTemplateApplier.Apply(
                templateModel.BinChart,
                evaluationModel.BinChartModel,
                evaluationModel.BinChartMetadataSelectionModel,
                evaluationModel.TableModel,
                sourceStrategy);
            return true;
        }
    }
}
