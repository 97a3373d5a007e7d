/*
 * Turns the ordered sensorgram curve groups into CurveGroup entries on the evaluation item, one
 * per group in the given order, each with the group's key copied over. Unless chart data is
 * excluded, each group also gets one chart built from its curves, a caption from the grouping
 * model and marker information. Any exception stops the loop and is reported through the returned
 * result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram
{
    internal static class ExportServiceSensorgramCurve
    {
        internal static EvaluationExportResult AddCurveData(EvaluationItem evalItem, 
            SensorgramExportDataProvider exportDataProvider,
            List<CurveGroupModel> sortedCurveGroups,
            bool isExcludeChartData)
        {
            var result = new EvaluationExportResult();
            var sensorgramModel = exportDataProvider.SensorgramModel;

            try
            {
                // Groups added before a failure stay in evalItem.CurveGroups, so a failed result
                // can come with a partial list.
                foreach (var curveGroupModel in sortedCurveGroups)
                {
                    var curveGroup = new CurveGroup
                    {
                        GroupKey = curveGroupModel.GroupKey
                    };

                    // With isExcludeChartData set, the group is still added, but with no charts.
                    if (!isExcludeChartData)
                    {
                        // When excluded data is hidden, only curves that the marker model reports
                        // as included are charted. For example, of five curves with two excluded,
                        // three go into the chart.
                        var curveModels =
                            exportDataProvider.SensorgramModel.GuiState.IsExcludedDataShown
                                ? curveGroupModel.Curves.ToList()
                                : curveGroupModel.Curves.Where(c => new MarkerProvider(sensorgramModel.MarkerModel).Included(c)).ToList();

                        var sensorgramChartViewModel = exportDataProvider.SensorgramChartViewModel;
                        // SystemCaptionProvider returns a delegate, which is invoked in the call
                        // below, after the curve list is fixed.
                        var captionProvider = 
                            CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(curveModels, sensorgramModel.GroupingModel);

                        var chart =
                            ExportServiceSensorgramCurveHelper.CreateChartWithCurves(
                                exportDataProvider,
                                curveGroupModel, 
                                sensorgramModel.SensorgramChartModel,
                                curveModels,
                                sensorgramChartViewModel,
                                captionProvider(),
                                exportDataProvider.ThumbnailListViewModel,
                                sensorgramModel.VariableAndResponseInjectionProvider,
                                new MarkerProvider(exportDataProvider.SensorgramModel.MarkerModel));

                        curveGroup.Charts.Add(chart);
                    }

                    evalItem.CurveGroups.Add(curveGroup);
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add sensorgram curve data.";
                result.ErrorDescriptionDetailed = e.Message;
            }

            return result;
        }
    }
}
