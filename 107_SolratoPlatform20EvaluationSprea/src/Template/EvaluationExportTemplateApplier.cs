/*
 * Copies a stored export template onto an evaluation's export model, one template item at a time.
 * Apply walks templateModel.ExportItems in list order and passes each item to ApplyExportItem.
 * That method handles the kinds not tied to an evaluation item (audit trail, properties, report
 * point table, solvent correction), then always calls ApplyEvaluationItem for the item-bound
 * kinds. Each match follows the same pattern: ask evaluationModel to add the section, read that
 * section back, and let a type-specific applier copy the template settings into it. Item-bound
 * kinds first translate the template's ItemId through idMapper and are skipped when no mapping
 * exists.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    public static class EvaluationExportTemplateApplier
    {
        /// <summary>
        /// Throws ArgumentNullException for a null template, evaluation model or logger. idMapper
        /// is not checked here and is only dereferenced when an item is of an item-bound kind. An
        /// empty ExportItems list makes no calls on evaluationModel.
        /// </summary>
        public static void Apply(EvaluationExportTemplateModel templateModel,
            EvaluationExportModel evaluationModel,
            EvaluationItemIdTemplateMapper idMapper,
            IEvaluationTemplateLogger logger)
        {
            // Check parameters for null values
            if (templateModel == null)
            {
                throw new ArgumentNullException("templateModel");
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException("evaluationModel");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // A null entry passes through without effect: every as-cast yields null, so no branch
            // runs and ItemId is never read.
            foreach (EvaluationExportBaseTemplateModel exportItem in templateModel.ExportItems)
            {
                ApplyExportItem(exportItem, evaluationModel, idMapper);
            }
        }

        /// <summary>
        /// Tests the item against four section types with independent ifs rather than else-ifs, so
        /// every matching branch runs. In each branch the Add call comes before the property read,
        /// so the applier receives whatever section evaluationModel exposes after that call.
        /// </summary>
        private static void ApplyExportItem(EvaluationExportBaseTemplateModel templateItemModel,
            EvaluationExportModel evaluationModel, 
            EvaluationItemIdTemplateMapper idMapper)
        {
            // Check if audit trail export
            var toolboxTemplateModel = templateItemModel as EvaluationExportAuditTrailTemplateModel;
            if (toolboxTemplateModel != null)
            {
                evaluationModel.AddAuditTrailModel();
                var toolboxModel = evaluationModel.AuditTrailModel;
                EvaluationExportAuditTrailTemplateApplier.Apply(toolboxTemplateModel, toolboxModel);
            }

            // Check if properties export
            var propertiesTemplateModel = templateItemModel as EvaluationExportPropertiesTemplateModel;
            if (propertiesTemplateModel != null)
            {
                evaluationModel.AddPropertiesModel();
                var propertiesModel = evaluationModel.PropertiesModel;
                EvaluationExportPropertiesTemplateApplier.Apply(propertiesTemplateModel, propertiesModel);
            }

            // Check if report point table export
            var reportPointTableTypeModel = templateItemModel as EvaluationExportReportPointTableTemplateModel;
            if (reportPointTableTypeModel != null)
            {
                evaluationModel.AddReportPointTableModel();
                var reportPointTableModel = evaluationModel.ReportPointTableModel;
                EvaluationExportReportPointTableTemplateApplier.Apply(reportPointTableTypeModel, reportPointTableModel);
            }

            // Check if solvent correction export
            var solventCorrectionTemplateModel = templateItemModel as EvaluationExportSolventCorrectionTemplateModel;
            if (solventCorrectionTemplateModel != null)
            {
                evaluationModel.AddSolventCorrectionModel();
                var solventCorrectionModel = evaluationModel.SolventCorrectionModel;
                EvaluationExportSolventCorrectionTemplateApplier.Apply(solventCorrectionTemplateModel, solventCorrectionModel);
            }

            // Runs for every item, including ones already matched above, so item-bound kinds are
            // dispatched here whatever the earlier checks found.
            ApplyEvaluationItem(templateItemModel, evaluationModel, idMapper);
        }

        /// <summary>
        /// Each branch needs both a type match and a mapping for templateItemModel.ItemId. The type
        /// test comes first in the &amp;&amp;, so ItemId and idMapper are only touched for these
        /// five kinds. A template item whose id has no counterpart in the evaluation is dropped
        /// without any error.
        /// </summary>
        private static void ApplyEvaluationItem(EvaluationExportBaseTemplateModel templateItemModel,
            EvaluationExportModel evaluationModel,
            EvaluationItemIdTemplateMapper idMapper)
        {
            // Check if sensorgram export
            var sensorgramTemplateModel = templateItemModel as EvaluationExportSensorgramTemplateModel;
            if (sensorgramTemplateModel != null && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                // The mapped id, not the template id, keys the sensorgram section, and the same id
                // is used to fetch it back.
                var evaluationItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);

                evaluationModel.AddSensorgramModel(evaluationItemId);
                var sensorgramModel = evaluationModel.GetSensorgramModel(evaluationItemId);
                EvaluationExportSensorgramTemplateApplier.Apply(sensorgramTemplateModel, sensorgramModel);
            }

            // Check if plot export
            var plotTemplateModel = templateItemModel as EvaluationExportPlotTemplateModel;
            if (plotTemplateModel != null && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                var plotItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);

                evaluationModel.AddPlotModel(plotItemId);
                var plotModel = evaluationModel.GetPlotModel(plotItemId);
                EvaluationExportPlotTemplateApplier.Apply(plotTemplateModel, plotModel);
            }

            // Check if kinetics affinity export
            var kineticsAffinityTemplateModel = templateItemModel as EvaluationExportKineticsAffinityTemplateModel;
            if (kineticsAffinityTemplateModel != null && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                var kineticsAffinityItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);

                // Unlike the other item-bound kinds, the kinetics affinity section is added with
                // the template's Purpose as well as its id.
                evaluationModel.AddKineticsAffinityModel(kineticsAffinityItemId, kineticsAffinityTemplateModel.Purpose);
                var kineticsAffinityModel = evaluationModel.GetKineticsAffinityModel(kineticsAffinityItemId);
                EvaluationExportKineticsAffinityTemplateApplier.Apply(kineticsAffinityTemplateModel, kineticsAffinityModel);
            }

            // Check if concentration export
            var concentrationTemplateModel = templateItemModel as EvaluationExportConcentrationTemplateModel;
            if (concentrationTemplateModel != null && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                var concentrationItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);

                evaluationModel.AddConcentrationModel(concentrationItemId);
                var concentrationModel = evaluationModel.GetConcentrationModel(concentrationItemId);
                EvaluationExportConcentrationTemplateApplier.Apply(concentrationTemplateModel, concentrationModel);
            }
            
            // Check if epitope binning export
            var epitopeBinningTemplateModel = templateItemModel as EvaluationExportEpitopeBinningTemplateModel;
            if (epitopeBinningTemplateModel != null && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                var epitopeBinningItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);

                evaluationModel.AddEpitopeBinningModel(epitopeBinningItemId);
                var epitopeBinningModel = evaluationModel.GetEpitopeBinningModel(epitopeBinningItemId);
                EvaluationExportEpitopeBinningTemplateApplier.Apply(epitopeBinningTemplateModel, epitopeBinningModel);
            }
        }
    }
}
