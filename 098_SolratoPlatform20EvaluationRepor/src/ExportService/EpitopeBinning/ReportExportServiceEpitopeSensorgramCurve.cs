using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.EpitopeBinning
{
    internal static class ReportExportServiceEpitopeSensorgramCurve
    {
        internal static ReportDataExportResult AddCurveDataToReportData(ReportEvaluationItemBase reportEvalItem,
            EpitopeBinningViewModel epitopeBinningViewModel, List<CurveGroupModel> sortedCurveGroups)
        {
            ReportDataExportResult result = new ReportDataExportResult();
            try
            {
                EpitopeBinningModel epitopeBinningModel = epitopeBinningViewModel.Model;

                foreach (CurveGroupModel group in sortedCurveGroups)
                {
                    ReportCurveGroup reportCurveGroup = new ReportCurveGroup
                    {
                        GroupKey = group.GroupKey
                    };

                    List<ICurveModel> reportCurves = epitopeBinningModel.GuiState.IsExcludedDataShown ?
                        group.Curves.ToList() :
                        group.Curves.Where(c => c.Markers.Included).ToList();


                    SensorgramChartViewModel sensorgramChartViewModel = epitopeBinningViewModel.DashboardSensorgramsViewModel.SensorgramChartViewModel;
                    
                    VariableAndResponseInjectionProvider
                        variableAndResponseInjectionProvider =
                            new VariableAndResponseInjectionProvider(null);

                    SensorgramChartModel sensorgramChartModel = epitopeBinningModel.
                        EpitopeBinningSensorgramModel.SensorgramChartModel;

                    SystemCaptionProvider translation = CurveGroupNameSystemCaptionProvider.
                        SystemCaptionProvider(reportCurves, epitopeBinningModel.GroupingModel);

                    ReportChart reportChart = ReportExportServiceSensorgramCurveHelper.CreateReportChartWithCurves(
                        epitopeBinningViewModel.ColorByViewModel, group, sensorgramChartModel, reportCurves,
                        sensorgramChartViewModel, translation.Invoke(),
                        (SingleChartThumbnailListViewModel)epitopeBinningViewModel.ThumbnailListViewModel,
                        variableAndResponseInjectionProvider);

                    AddBoundaries(epitopeBinningViewModel.DashboardSensorgramsViewModel.ActiveBoundariesForExport(group).Cast<IChartBoundary>(), sensorgramChartViewModel.BoundaryLinesShown, reportChart);
                    AddEpitopeBinningReportPoints(epitopeBinningViewModel, reportChart, group);

                    reportCurveGroup.Charts.Add(reportChart);
                    reportEvalItem.CurveGroups.Add(reportCurveGroup);
                }
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add epitope binning sensorgram curve data.";
                result.ErrorDescriptionDetailed = ex.Message;
            }

            return result;
        }

        private static void AddEpitopeBinningReportPoints(EpitopeBinningViewModel epitopeBinningViewModel,
            ReportChart reportChart, CurveGroupModel group)
        {
            reportChart.Curves.ForEach(c => AddEpitopeBinningReportPoint(c as ReportCurveRunSensorgram, group.AllCurves.FirstOrDefault(mc => mc.CurveKey.ToString().Equals(c.CurveKey)), epitopeBinningViewModel.DashboardSensorgramsViewModel));
        }

        private static void AddEpitopeBinningReportPoint(ReportCurveRunSensorgram curve, ICurveModel reportCurve, EpitopeBinningPresentation.ViewModel.DashboardSensorgramsViewModel dashboardSensorgrams)
        {
            var reportPoint = dashboardSensorgrams.EpitopeBinningReportPoint(reportCurve);
            if (reportPoint != null)
            {
                curve.EpitopeBinning = new ReportEpitopeBinning {
                    CenterPointX = reportPoint.CenterPoint.X,
                    CenterPointY = reportPoint.CenterPoint.Y,
                    StartPointX = reportPoint.StartPoint.X,
                    StartPointY = reportPoint.StartPoint.Y,
                    EndPointX = reportPoint.EndPoint.X,
                    EndPointY = reportPoint.EndPoint.Y
                };
            }
        }

        private static void AddBoundaries(IEnumerable<IChartBoundary> boundaryLines, bool visible,
            ReportChart reportChart)
        {
            foreach (IChartBoundary chartBoundary in boundaryLines)
            {
                ReportChartBoundary reportBoundary = new ReportChartBoundary
                {
                    ColorRgb = chartBoundary.Color.ToString(),
                    Horizontal = chartBoundary.Horizontal,
                    Position = chartBoundary.Position,
                    Tooltip = chartBoundary.Tooltip
                };
                reportChart.BoundaryLines.Add(reportBoundary);
            }
            reportChart.BoundaryLinesVisible = visible;
        }
    }
}
