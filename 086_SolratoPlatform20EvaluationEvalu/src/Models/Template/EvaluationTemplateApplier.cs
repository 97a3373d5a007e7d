/*
 * Applies a stored evaluation template to a live evaluation model in two separate stages.
 * ApplyGlobalItems copies the evaluation-wide parts: markers, variable edits, solvent correction,
 * and the PowerPoint and PDF report tool settings. ApplyEvaluationItemsAndExport creates one new
 * evaluation item per template item, in template order, through the evaluation's item model
 * factory. It then hands the item to the matching per-kind applier. It records template-id to
 * new-id pairs in an EvaluationItemIdTemplateMapper. Only after all items are processed does it
 * apply the export template with that mapper. Problems are reported through the shared
 * IEvaluationTemplateLogger rather than by exceptions, except for null arguments and unsupported
 * item types.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template;
using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template
{
    internal static class EvaluationTemplateApplier
    {
        /// <summary>
        /// The argument checks run in a fixed order: evaluationModel and logger are checked before
        /// templateModel. A null evaluation or logger therefore throws even when the template is
        /// null, while a null template alone is a silent no-op.
        /// </summary>
        public static void ApplyGlobalItems(EvaluationTemplateModel templateModel, EvaluationModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (templateModel == null)
            {
                return;
            }

            // The marker, variable editor and solvent correction appliers each receive the
            // matching sub-model of the template and the logger, so their messages land in the
            // same log.
            MarkerEvaluationTemplateApplier.Apply(templateModel.MarkerModel, evaluationModel.MarkerManager, logger);

            VariableEditorTemplateApplier.Apply(templateModel.VariableEditorModel, evaluationModel.Entity.VariableEditEntity, logger);

            SolventCorrectionTemplateApplier.Apply(templateModel.SolventCorrectionModel, evaluationModel.SolventCorrectionModel, logger);

            // The same three assignments are made for PowerPoint and then for PDF. The settings
            // and method preview come from the template, and ApplyReportToolSettingsAsMethod is
            // forced to true. GetReportToolDataModel is called again for each assignment instead
            // of being cached in a local.
            evaluationModel.GetReportToolDataModel(ReportToolReportType.PowerPoint).ReportToolSettings =
                templateModel.PowerPointExportModel.Settings;
            evaluationModel.GetReportToolDataModel(ReportToolReportType.PowerPoint).ApplyReportToolSettingsAsMethod = true;
            evaluationModel.GetReportToolDataModel(ReportToolReportType.PowerPoint).ReportToolMethodPreview =
                templateModel.PowerPointExportModel.MethodPreview;

            evaluationModel.GetReportToolDataModel(ReportToolReportType.PortableDocumentFormat).ReportToolSettings =
                templateModel.PortableDocumentFormatExportModel.Settings;
            evaluationModel.GetReportToolDataModel(ReportToolReportType.PortableDocumentFormat).
                ApplyReportToolSettingsAsMethod = true;
            evaluationModel.GetReportToolDataModel(ReportToolReportType.PortableDocumentFormat).
                ReportToolMethodPreview = templateModel.PortableDocumentFormatExportModel.MethodPreview;
        }

        /// <summary>
        /// The null-argument and null-template handling matches ApplyGlobalItems. dataManager is
        /// not checked here; it is passed through only to the kinetics/affinity and plot appliers.
        /// </summary>
        public static void ApplyEvaluationItemsAndExport(
            EvaluationTemplateModel templateModel, 
            EvaluationModel evaluationModel,
            IMachineLearningForEvaluationItemDataManager dataManager,
            IEvaluationTemplateLogger logger)
        {
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (templateModel == null)
            {
                return;
            }

            // A fresh mapper per call. It only ever holds pairs for items that were actually
            // applied, so skipped or failed template items have no entry when the export template
            // is applied.
            var idMapper = new EvaluationItemIdTemplateMapper();
            foreach (var itemModel in templateModel.EvaluationItems)
            {
                ApplyEvaluationItem(itemModel, evaluationModel, idMapper, dataManager, logger);
            }

            // This must run after the loop, because the export applier receives the id mapper that
            // the loop filled. If an unsupported item type throws inside the loop, this step is
            // never reached, and the items created before that point remain in the evaluation.
            EvaluationExportTemplateApplier.Apply(
                templateModel.ExportModel, 
                evaluationModel.ExportModel,
                idMapper,
                logger);
        }

        /// <summary>
        /// Each branch follows the same sequence: create an empty item of the right type through
        /// the factory, run the kind-specific applier, then either remove the item or record its id
        /// pair. Only the epitope binning branch can skip creation entirely.
        /// </summary>
        private static void ApplyEvaluationItem(object templateItemModel, EvaluationModel evaluationModel, 
            EvaluationItemIdTemplateMapper idMapper, IMachineLearningForEvaluationItemDataManager dataManager, IEvaluationTemplateLogger logger)
        {
            if (templateItemModel is SensorgramTemplateModel sensorgramTemplateModel)
            {
                var sensorgramModel = (SensorgramModel) evaluationModel.EvaluationItemModelFactory.CreateEvaluationItemModel(
                    typeof(SensorgramModel), evaluationModel.GxPFeature);
                
                var wasApplied = SensorgramTemplateApplier.Apply(sensorgramTemplateModel, sensorgramModel, logger);
                // A false result from an applier means the template could not be applied. The
                // freshly created item is logged as not created and handed to RemoveItem, and no
                // id pair is recorded for it.
                if (!wasApplied)
                {
                    RemoveItem(evaluationModel, logger, sensorgramModel);
                    return;
                }

                // This records the pair passed in, with the template item's Id first and the newly
                // created item's Id second.
                idMapper.Add(sensorgramTemplateModel.Id, sensorgramModel.Id);
            }
            else if (templateItemModel is KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
            {
                // Unlike the other kinds, kinetics/affinity items are created through a dedicated
                // factory method. That method takes the template's DefaultPurpose instead of a
                // type argument.
                var kineticsAffinityModel = (KineticsAffinityModel) evaluationModel.EvaluationItemModelFactory.CreateKineticsAffinityEvaluationItemModel(kineticsAffinityTemplateModel.DefaultPurpose, evaluationModel.GxPFeature);
                  
                var wasApplied = KineticsAffinityTemplateApplier.Apply(kineticsAffinityTemplateModel, kineticsAffinityModel, dataManager, logger);
                if (!wasApplied)
                {
                    RemoveItem(evaluationModel, logger, kineticsAffinityModel);
                    return;
                }

                idMapper.Add(kineticsAffinityTemplateModel.Id, kineticsAffinityModel.Id);
            }
            else if (templateItemModel is PlotTemplateModel plotTemplateModel)
            {
                var plotModel = (PlotModel) evaluationModel.EvaluationItemModelFactory.CreateEvaluationItemModel(
                    typeof(PlotModel), evaluationModel.GxPFeature);

                var wasApplied = PlotTemplateApplier.Apply(plotTemplateModel, plotModel, dataManager, logger);
                if (!wasApplied)
                {
                    RemoveItem(evaluationModel, logger, plotModel);
                    return;
                }

                idMapper.Add(plotTemplateModel.Id, plotModel.Id);
            }
            else if (templateItemModel is ConcentrationTemplateModel concentrationTemplateModel)
            {
                var concentrationModel = (ConcentrationModel) evaluationModel.EvaluationItemModelFactory.CreateEvaluationItemModel(
                    typeof(ConcentrationModel), evaluationModel.GxPFeature);
                  
                var wasApplied = ConcentrationTemplateApplier.Apply(concentrationTemplateModel, concentrationModel, logger);
                if (!wasApplied)
                {
                    RemoveItem(evaluationModel, logger, concentrationModel);
                    return;
                }

                idMapper.Add(concentrationTemplateModel.Id, concentrationModel.Id);
            }
            else if (templateItemModel is EpitopeBinningTemplateModel epitopeBinningTemplateModel)
            {
                // When epitope binning items are disabled, no model is created, so nothing needs
                // removing. The template item's name is set on the logger first so the
                // EvaluationItemNotCreated message names it.
                if (!evaluationModel.EvaluationItemModelFactory.IsEpitopeBinningItemEnabled)
                {
                    logger.ItemName = epitopeBinningTemplateModel.Name;
                    logger.Add(EvaluationTemplateMessageType.EvaluationItemNotCreated);
                    return;
                }

                var epitopeBinningModel = (EpitopeBinningModel) evaluationModel.EvaluationItemModelFactory.CreateEvaluationItemModel(
                    typeof(EpitopeBinningModel), evaluationModel.GxPFeature);

                var wasApplied = EpitopeBinningTemplateApplier.Apply(epitopeBinningTemplateModel, epitopeBinningModel, logger);
                if (!wasApplied)
                {
                    RemoveItem(evaluationModel, logger, epitopeBinningModel);
                    return;
                }

                idMapper.Add(epitopeBinningTemplateModel.Id, epitopeBinningModel.Id);
            }
            else
            {
                // This is reached for any template item type outside the five handled kinds,
                // including null. Because the caller loops over items, an exception here stops the
                // whole loop partway.
                throw new ArgumentException("Model type not supported.", nameof(templateItemModel));
            }
        }

        /// <summary>
        /// The message is logged before removal and uses whatever ItemName the logger currently
        /// holds, because this method does not set it. The parameter is used for every item kind
        /// despite its name.
        /// </summary>
        private static void RemoveItem(EvaluationModel evaluationModel, IEvaluationTemplateLogger logger, EvaluationItemModel evaluationSensorgramModel)
        {
            logger.Add(EvaluationTemplateMessageType.EvaluationItemNotCreated);
            evaluationModel.RemoveItem(evaluationSensorgramModel);
        }
    }
}
