/*
 * Assembles the sensorgram side of an epitope binning evaluation from its stored entity and
 * returns the chart settings, alignments model and sensorgram model together. A fresh
 * SelectableCurves instance is created first and shared by the chart caption, the chart ranges and
 * the sensorgram model. One alignment curves model is handed both to CreateAlignment and to
 * Create. The alignments model that CreateAlignment returns must exist before Create is called,
 * since Create takes it as an argument. All chart settings are read from the sensorgram chart
 * settings entity inside the epitope binning entity.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    internal static class EpitopeBinningSensorgramRelatedModelsFactory
    {
        /// <summary>
        /// Nothing is cached: each call builds a new set of curves, alignment curves and models
        /// from the entity, sharing only the objects passed in.
        /// </summary>
        public static SensorgramRelatedModels CreateSensorgramRelatedModels(IGxPFeature gxPFeature,
                                                                            EpitopeBinningEntity epitopeBinningEntity,
                                                                            MarkerModel markerModel,
                                                                            GroupingModel groupingModel,
                                                                            EpitopeBinningAssignableInjectionsModel assignableInjectionsModel,
                                                                            IUpdateModule updater)
        {
            // Starts empty. The caption provider, the ranges model and the sensorgram model all
            // receive this same instance.
            var sensorgramCurves = new SelectableCurves();
            var sensorgramChartSettingsModel = CreateSensorgramChartSettingsModel(epitopeBinningEntity,
                                                                                  sensorgramCurves,
                                                                                  groupingModel);
            // This single instance is used twice below: inside the preferred alignments callback
            // built by CreateAlignment, and as the alignment curves provider stored in the
            // sensorgram model.
            var alignmentCurves = new EpitopeBinningAlignmentCurvesModel();
            var alignmentsProvider = EpitopeBinningSensorgramFactory.CreateAlignment(epitopeBinningEntity.EpitopeBinningSensorgramEntity,
                                                                                     alignmentCurves,
                                                                                     assignableInjectionsModel);
            var sensorgram = EpitopeBinningSensorgramFactory.Create(epitopeBinningEntity.EpitopeBinningSensorgramEntity,
                                                                    sensorgramChartSettingsModel,
                                                                    markerModel,
                                                                    gxPFeature,
                                                                    sensorgramCurves,
                                                                    assignableInjectionsModel,
                                                                    groupingModel,
                                                                    updater,
                                                                    alignmentsProvider,
                                                                    alignmentCurves);
            // The settings and alignments returned here are the same instances the sensorgram
            // model received in Create.
            return new SensorgramRelatedModels(sensorgramChartSettingsModel,
                                               alignmentsProvider,
                                               sensorgram);
        }

        /// <summary>
        /// Pairs the stored caption entity with a system caption provider built from the curves and
        /// the grouping model. The overload below then adds ranges and builds the settings.
        /// </summary>
        private static SensorgramChartSettingsModel CreateSensorgramChartSettingsModel(
            EpitopeBinningEntity epitopeBinningEntity,
            SelectableCurves sensorgramCurves,
            GroupingModel groupingModel)
        {
            var sensorgramChartCaptionModel = new ChartCaptionModel(
                epitopeBinningEntity.EpitopeBinningSensorgramEntity.SensorgramChartEntity.SensorgramChartSettingsEntity.ChartCaptionEntity,
                CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(sensorgramCurves,
                                                                          groupingModel));

            return CreateSensorgramChartSettingsModel(epitopeBinningEntity,
                                                      sensorgramCurves,
                                                      sensorgramChartCaptionModel);
        }

        /// <summary>
        /// Takes an already built caption model, builds the ranges model, and combines caption,
        /// ranges and the stored settings entity through SensorgramChartSettingsModel.Create.
        /// </summary>
        private static SensorgramChartSettingsModel CreateSensorgramChartSettingsModel(
            EpitopeBinningEntity epitopeBinningEntity,
            SelectableCurves sensorgramCurves,
            ChartCaptionModel sensorgramChartCaptionModel)
        {
            // Only the stored ranges entity and the curves are supplied; the four other
            // constructor arguments are passed as null.
            var sensorgramRangesModel = new SensorgramChartRangesModel(epitopeBinningEntity.EpitopeBinningSensorgramEntity.SensorgramChartEntity.SensorgramChartSettingsEntity.ChartRangesEntity,
                                                                       null,
                                                                       sensorgramCurves,
                                                                       null,
                                                                       null,
                                                                       null);
            return SensorgramChartSettingsModel.Create(epitopeBinningEntity.EpitopeBinningSensorgramEntity.SensorgramChartEntity.SensorgramChartSettingsEntity, sensorgramChartCaptionModel, sensorgramRangesModel);
        }
    }
}
