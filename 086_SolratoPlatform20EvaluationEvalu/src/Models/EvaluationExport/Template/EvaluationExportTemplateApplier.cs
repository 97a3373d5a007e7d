/*
 * Copies a stored export template onto an evaluation's export model, one template item at a time
 * and in list order. Each item is matched by its runtime type. Audit trail, properties, report
 * point table and solvent correction items are added to the export model and filled by their own
 * applier. Sensorgram, plot, kinetics/affinity, concentration and epitope binning items belong to
 * single evaluation items, so they are added only when the id mapper knows a matching evaluation
 * item id.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public static class EvaluationExportTemplateApplier
    {
        /// <summary>
        /// The three null checks run before the loop, so a null argument throws
        /// ArgumentNullException before the export model is changed. An empty ExportItems list
        /// leaves the model as it was.
        /// </summary>
        public static void Apply(EvaluationExportTemplateModel templateModel, EvaluationExportModel evaluationModel, EvaluationItemIdTemplateMapper idMapper, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            foreach (var item in templateModel.ExportItems)
            {
                ApplyExportItem(item, evaluationModel, idMapper);
            }
        }

        /// <summary>
        /// The type tests are separate ifs, not else-ifs, so every item passes all four checks. The
        /// property is read only after its Add call, so the type-specific applier gets whatever
        /// model Add left there.
        /// </summary>
        private static void ApplyExportItem(EvaluationExportBaseTemplateModel templateItemModel, EvaluationExportModel evaluationModel, EvaluationItemIdTemplateMapper idMapper)
        {
            if (templateItemModel is EvaluationExportAuditTrailTemplateModel auditTrailModel)
            {
                evaluationModel.AddAuditTrailModel();
                var exportModel = evaluationModel.AuditTrailModel;
                EvaluationExportAuditTrailTemplateApplier.Apply(auditTrailModel, exportModel);
            }
            if (templateItemModel is EvaluationExportPropertiesTemplateModel propertiesModel)
            {
                evaluationModel.AddPropertiesModel();
                var exportModel = evaluationModel.PropertiesModel;
                EvaluationExportPropertiesTemplateApplier.Apply(propertiesModel, exportModel);
            }
            if (templateItemModel is EvaluationExportReportPointTableTemplateModel reportPointTableModel)
            {
                evaluationModel.AddReportPointTableModel();
                var exportModel = evaluationModel.ReportPointTableModel;
                EvaluationExportReportPointTableTemplateApplier.Apply(reportPointTableModel, exportModel);
            }
            if (templateItemModel is EvaluationExportSolventCorrectionTemplateModel solventCorrectionModel)
            {
                evaluationModel.AddSolventCorrectionModel();
                var exportModel = evaluationModel.SolventCorrectionModel;
                EvaluationExportSolventCorrectionTemplateApplier.Apply(solventCorrectionModel, exportModel);
            }

            // Runs for every item, after any of the branches above.
            ApplyEvaluationItem(templateItemModel, evaluationModel, idMapper);
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so the mapper is asked only when the type matches. A
        /// template item with no mapped id is dropped without any model being added. For example, a
        /// plot template item whose id has no counterpart in this evaluation produces no plot
        /// model.
        /// </summary>
        private static void ApplyEvaluationItem(EvaluationExportBaseTemplateModel templateItemModel, EvaluationExportModel evaluationModel, EvaluationItemIdTemplateMapper idMapper)
        {
            if (templateItemModel is EvaluationExportSensorgramTemplateModel sensorgramTemplateModel && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                // The id is mapped once, and the same evaluation id is used to add the model and
                // then fetch it, so the applier fills the model stored under that id.
                var evaluationItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);
                evaluationModel.AddSensorgramModel(evaluationItemId);
                var sensorgramModel = evaluationModel.GetSensorgramModel(evaluationItemId);
                EvaluationExportSensorgramTemplateApplier.Apply(sensorgramTemplateModel, sensorgramModel);
            }
            if (templateItemModel is EvaluationExportPlotTemplateModel plotTemplateModel && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                var evaluationItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);
                evaluationModel.AddPlotModel(evaluationItemId);
                var plotModel = evaluationModel.GetPlotModel(evaluationItemId);
                EvaluationExportPlotTemplateApplier.Apply(plotTemplateModel, plotModel);
            }
            if (templateItemModel is EvaluationExportKineticsAffinityTemplateModel kineticsAffinityTemplateModel && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                var evaluationItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);
                // Only this branch passes extra data to Add: the template's Purpose, so the new
                // model carries the purpose stored in the template.
                evaluationModel.AddKineticsAffinityModel(evaluationItemId, kineticsAffinityTemplateModel.Purpose);
                var kineticsAffinityModel = evaluationModel.GetKineticsAffinityModel(evaluationItemId);
                EvaluationExportKineticsAffinityTemplateApplier.Apply(kineticsAffinityTemplateModel, kineticsAffinityModel);
            }
            if (templateItemModel is EvaluationExportConcentrationTemplateModel concentrationTemplateModel && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                var evaluationItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);
                evaluationModel.AddConcentrationModel(evaluationItemId);
                var concentrationModel = evaluationModel.GetConcentrationModel(evaluationItemId);
                EvaluationExportConcentrationTemplateApplier.Apply(concentrationTemplateModel, concentrationModel);
            }
            if (templateItemModel is EvaluationExportEpitopeBinningTemplateModel epitopeBinningTemplateModel && idMapper.HasItemIdForEvaluation(templateItemModel.ItemId))
            {
                var evaluationItemId = idMapper.MapToItemIdForEvaluation(templateItemModel.ItemId);
                evaluationModel.AddEpitopeBinningModel(evaluationItemId);
                var epitopeBinningModel = evaluationModel.GetEpitopeBinningModel(evaluationItemId);
                EvaluationExportEpitopeBinningTemplateApplier.Apply(epitopeBinningTemplateModel, epitopeBinningModel);
            }
        }
    }
}
