/*
 * Applies a stored evaluation template to a live evaluation in two passes. ApplyGlobalItems copies
 * the evaluation-wide sections: markers, variable editor, solvent correction, and the PowerPoint
 * and PDF report tool settings. ApplyEvaluationItemsAndExport recreates each evaluation item
 * through the evaluation's item factory, fills it from its template, and then applies the export
 * settings. An EvaluationItemIdTemplateMapper links the items to the export step: each item that
 * applies successfully records its template id against its new id. Items that fail are logged and
 * removed. A null evaluation model or logger throws, and so does an unsupported item type.
 */
using System;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService;
using Solrato.Platform20.Evaluation.ReportDataExport.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.Template;
using Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template;
using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;
using ConcentrationTemplateApplier =  Solrato.Platform20.Evaluation.ConcentrationBusiness.Template.ConcentrationTemplateApplier;
using ConcentrationTemplateModel = Solrato.Platform20.Evaluation.ConcentrationBusiness.Template.ConcentrationTemplateModel;
using EpitopeBinningTemplateApplier = Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template.EpitopeBinningTemplateApplier;
using EpitopeBinningTemplateModel = Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template.EpitopeBinningTemplateModel;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template
{
    public static class EvaluationTemplateApplier
    {
        /// <summary>
        /// Both required arguments are checked before the template, so a null evaluation model or
        /// logger throws even when there is no template. A null template then makes the call a
        /// no-op.
        /// </summary>
        public static void ApplyGlobalItems(EvaluationTemplateModel templateModel,
                                            IEvaluationTemplateEvaluationModel evaluationModel,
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

            // Sections are applied in a fixed order: markers, variable editor, solvent correction,
            // then report tool settings. Each sub-applier gets the same logger.
            MarkerEvaluationTemplateApplier.Apply(templateModel.MarkerModel, evaluationModel.MarkerManager, logger);

            bool isMoreThanOneCurveSelected = evaluationModel.Entity.RunOrder?.Count > 1;
            VariableEditorTemplateApplier.Apply(templateModel.VariableEditorModel,
                                                evaluationModel.Entity.VariableEditEntity,
                                                logger);

            SolventCorrectionTemplateApplier.Apply(templateModel.SolventCorrectionModel,
                                                   evaluationModel.SolventCorrectionModel,
                                                   logger);

            // For each report type, PowerPoint and then PDF, the report tool data model is fetched
            // from the evaluation on every assignment. It receives the template's settings, has
            // ApplyReportToolSettingsAsMethod set to true, and receives the template's method
            // preview.
            evaluationModel.GetEvaluationTemplateReportToolDataModel(
                    ReportToolReportType.PowerPoint)
                .ReportToolSettings = templateModel.PowerPointExportModel.Settings;
            evaluationModel.GetEvaluationTemplateReportToolDataModel(
                    ReportToolReportType.PowerPoint)
                .ApplyReportToolSettingsAsMethod = true;
            evaluationModel.GetEvaluationTemplateReportToolDataModel(
                    ReportToolReportType.PowerPoint)
                .ReportToolMethodPreview = templateModel.PowerPointExportModel.MethodPreview;
            evaluationModel.GetEvaluationTemplateReportToolDataModel(
                    ReportToolReportType.PortableDocumentFormat)
                .ReportToolSettings = templateModel.PortableDocumentFormatExportModel.Settings;
            evaluationModel.GetEvaluationTemplateReportToolDataModel(
                ReportToolReportType.PortableDocumentFormat).ApplyReportToolSettingsAsMethod =
                true;
            evaluationModel.GetEvaluationTemplateReportToolDataModel(
                    ReportToolReportType.PortableDocumentFormat)
                .ReportToolMethodPreview = templateModel.PortableDocumentFormatExportModel.MethodPreview;
        }

        /// <summary>
        /// Uses the same argument checks as ApplyGlobalItems. The dataManager is not checked here;
        /// it is passed on to the kinetics/affinity and plot appliers.
        /// </summary>
        public static void ApplyEvaluationItemsAndExport(EvaluationTemplateModel templateModel, IEvaluationTemplateEvaluationModel evaluationModel, IMachineLearningForEvaluationItemDataManager dataManager, IEvaluationTemplateLogger logger)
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

            // A new mapper is made on each call, so it holds template-id-to-new-id pairs only for
            // the items applied in this loop.
            var idMapper = new EvaluationItemIdTemplateMapper();
            // Items are applied in template order. An unsupported item type throws out of this
            // loop, so items already applied stay in the evaluation and the export step is never
            // reached.
            foreach (EvaluationItemBaseTemplateModel itemModel in templateModel.EvaluationItems)
            {
                ApplyEvaluationItem(itemModel, evaluationModel, idMapper, dataManager, logger);
            }

            // Must run after the loop, so that idMapper holds every item that was created
            // successfully. Template items that failed or were skipped have no entry in it.
            EvaluationExportTemplateApplier.Apply(templateModel.ExportModel,
                                                  evaluationModel.ExportModel,
                                                  idMapper, logger);
        }

        /// <summary>
        /// Chooses a branch by the template item's runtime type. Each branch asks the item factory
        /// for a new item of the matching evaluation type and lets the section applier fill it. On
        /// success it records the id pair; on failure it logs the problem and removes the new item
        /// through RemoveItem. For example, a SensorgramTemplateModel with Id 7 that applies to a
        /// new SensorgramModel with Id 12 adds the pair 7 to 12.
        /// </summary>
        private static void ApplyEvaluationItem(object templateItemModel, IEvaluationTemplateEvaluationModel evaluationModel, EvaluationItemIdTemplateMapper idMapper, IMachineLearningForEvaluationItemDataManager dataManager, IEvaluationTemplateLogger logger)
        {
            var sensorgramModel = templateItemModel as SensorgramTemplateModel;
            if (sensorgramModel != null)
            {
                // The factory result is cast to the concrete type, and the cast throws if the
                // factory returns any other type.
                var evaluationItemModel = (SensorgramBusiness.Models.SensorgramModel) evaluationModel.EvaluationItemModelFactory.CreateEvaluationItemModel(typeof(SensorgramBusiness.Models.SensorgramModel), evaluationModel.GxPFeature);
                if (!SensorgramTemplateApplier.Apply(sensorgramModel, evaluationItemModel, logger))
                {
                    RemoveItem(evaluationModel, logger, evaluationItemModel);
                    return;
                }

                // Only successful items reach this line, so idMapper never holds the ids of
                // removed items.
                idMapper.Add(sensorgramModel.Id, evaluationItemModel.Id);
                return;
            }

            var kineticsAffinityModel = templateItemModel as KineticsAffinityTemplateModel;
            if (kineticsAffinityModel != null)
            {
                // Kinetics/affinity items come from a dedicated factory method that takes the
                // template's DefaultPurpose instead of a type.
                var evaluationItemModel = (KineticsAffinityModel) evaluationModel.EvaluationItemModelFactory.CreateKineticsAffinityEvaluationItemModel(kineticsAffinityModel.DefaultPurpose, evaluationModel.GxPFeature);
                if (!KineticsAffinityTemplateApplier.Apply(kineticsAffinityModel, evaluationItemModel, dataManager, logger))
                {
                    RemoveItem(evaluationModel, logger, evaluationItemModel);
                    return;
                }

                idMapper.Add(kineticsAffinityModel.Id, evaluationItemModel.Id);
                return;
            }

            var plotModel = templateItemModel as PlotTemplateModel;
            if (plotModel != null)
            {
                var evaluationItemModel = (PlotBusiness.Models.PlotModel) evaluationModel.EvaluationItemModelFactory.CreateEvaluationItemModel(typeof(PlotBusiness.Models.PlotModel), evaluationModel.GxPFeature);
                if (!PlotTemplateApplier.Apply(plotModel, evaluationItemModel, dataManager, logger))
                {
                    RemoveItem(evaluationModel, logger, evaluationItemModel);
                    return;
                }

                idMapper.Add(plotModel.Id, evaluationItemModel.Id);
                return;
            }

            var concentrationModel = templateItemModel as ConcentrationTemplateModel;
            if (concentrationModel != null)
            {
                var evaluationItemModel = (ConcentrationModel)evaluationModel.EvaluationItemModelFactory.CreateEvaluationItemModel(typeof(ConcentrationModel), evaluationModel.GxPFeature);
                if (!ConcentrationTemplateApplier.Apply(concentrationModel, evaluationItemModel, logger))
                {
                    RemoveItem(evaluationModel, logger, evaluationItemModel);
                    return;
                }

                idMapper.Add(concentrationModel.Id, evaluationItemModel.Id);
                return;
            }

            var epitopeBinningTemplateModel = templateItemModel as EpitopeBinningTemplateModel;
            if (epitopeBinningTemplateModel != null)
            {
                // When epitope binning is disabled, no item is created. The template's name is set
                // as the logger's ItemName so that the EvaluationItemNotCreated message names it,
                // and nothing is added to idMapper.
                if (!evaluationModel.EvaluationItemModelFactory.IsEpitopeBinningItemEnabled)
                {
                    logger.ItemName = epitopeBinningTemplateModel.Name;
                    logger.Add(EvaluationTemplateMessageType.EvaluationItemNotCreated);
                    return;
                }

                var evaluationItemModel = (EpitopeBinningModel)evaluationModel.EvaluationItemModelFactory.CreateEvaluationItemModel(typeof(EpitopeBinningModel), evaluationModel.GxPFeature);
                if (!EpitopeBinningTemplateApplier.Apply(epitopeBinningTemplateModel,
                                                         evaluationItemModel, logger))
                {
                    RemoveItem(evaluationModel, logger, evaluationItemModel);
                    return;
                }

                idMapper.Add(epitopeBinningTemplateModel.Id, evaluationItemModel.Id);
                return;
            }

            // Reached only when the item matches none of the five template types.
            throw new ArgumentException(@"Model type not supported.", nameof(templateItemModel));
        }

        /// <summary>
        /// Logs EvaluationItemNotCreated under the logger's current ItemName, which this method does not
        /// set, then removes the item from the evaluation.
        /// </summary>
        private static void RemoveItem(IEvaluationTemplateEvaluationModel evaluationModel, IEvaluationTemplateLogger logger, EvaluationItemModel evaluationSensorgramModel)
        {
            logger.Add(EvaluationTemplateMessageType.EvaluationItemNotCreated);
            evaluationModel.RemoveItem(evaluationSensorgramModel);
        }
    }
}
