using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
// ReSharper disable ArrangeAccessorOwnerBody

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.EpitopeBinning
{
    internal static class ReportExportServiceEpitopeImages
    {
        internal static ReportDataExportResult AddHeatMapAndBinChartAndAntibodyMappingImagesToReportData(ReportEvaluationItemEpitopeBinning reportData,
            EpitopeBinningViewModel epitopeBinningViewModel, List<CurveGroupModel> sortedCurveGroups, IReportExportServiceImageHelper imageHelper)
        {
            ReportDataExportResult result = new ReportDataExportResult();

            epitopeBinningViewModel.DashboardBinChartViewModel.BinChartViewModel.IsSelectionVisible = false;
            LegendPlacementLocation initialLegendPlacementLocation = epitopeBinningViewModel.Model.BinChartModel.LegendPlacementLocation;

            HeatMapViewModel heatMapViewModel = epitopeBinningViewModel.DashboardHeatMapViewModel.HeatMapViewModel;
            heatMapViewModel.ShowCellText = false;
            heatMapViewModel.ShowSelection = false;
            heatMapViewModel.ShowCellMark = true;
            heatMapViewModel.ShowSelectSelfVsSelf = false;
            epitopeBinningViewModel.Model.BinChartModel.LegendPlacementLocation =
                LegendPlacementLocation.Top;

            Range initialTopAxisRange = heatMapViewModel.TopAxis.CurrentMinMax;
            Range initialLeftAxisRange = heatMapViewModel.LeftAxis.CurrentMinMax;

            try
            {
                EpitopeBinningModel model = epitopeBinningViewModel.Model;
                heatMapViewModel.ResetAxes();

                List<ReportCurveGroup> reportCurveGroups = reportData.CurveGroups;
                AddImageDataToCurveGroups(epitopeBinningViewModel, sortedCurveGroups,
                    imageHelper, reportCurveGroups, model, heatMapViewModel);

                imageHelper.UpdateResultMapper(model.ResultMapper);
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add epitope binning heat map and bin chart.";
                result.ErrorDescriptionDetailed = ex.Message;
            }
            finally
            {
                epitopeBinningViewModel.DashboardBinChartViewModel.BinChartViewModel.IsSelectionVisible = true;
                epitopeBinningViewModel.Model.BinChartModel.LegendPlacementLocation = initialLegendPlacementLocation;

                heatMapViewModel.ShowCellText = true;
                heatMapViewModel.ShowSelection = true;
                heatMapViewModel.ShowCellMark = true;
                heatMapViewModel.ShowSelectSelfVsSelf = true;
                heatMapViewModel.TopAxis.CurrentMinMax = initialTopAxisRange;
                heatMapViewModel.LeftAxis.CurrentMinMax = initialLeftAxisRange;
            }
            return result;
        }

        private static void AddImageDataToCurveGroups(EpitopeBinningViewModel epitopeBinningViewModel,
            List<CurveGroupModel> sortedCurveGroups, IReportExportServiceImageHelper imageHelper,
            List<ReportCurveGroup> reportCurveGroups, EpitopeBinningModel model, HeatMapViewModel heatMapViewModel)
        {
            foreach (CurveGroupModel group in sortedCurveGroups)
            {
                ReportCurveGroup reportCurveGroup =
                    reportCurveGroups.FirstOrDefault(g => g.GroupKey.Equals(group.GroupKey));

                imageHelper.UpdateResultMapper(model.ResultMapper, new List<CurveGroupModel>{group});
                
                const int maxHeatmapWidth = 480;
                AddHeatMapImageData(imageHelper, heatMapViewModel, reportCurveGroup, maxHeatmapWidth);

                const int maxBinChartWidth = 480;
                AddBinChartImageData(epitopeBinningViewModel, imageHelper, maxBinChartWidth, reportCurveGroup);

                AddAntibodyNumberMapData(reportCurveGroup, model, imageHelper);
            }
        }

        private static void AddHeatMapImageData(IReportExportServiceImageHelper imageHelper,
            HeatMapViewModel heatMapViewModel, ReportCurveGroup reportCurveGroup, int maxWidth)
        {
            const float minRowHeightOrColumnWidth = 25;
            ITableAxis topTableAxis = heatMapViewModel.TopTableAxis;
            ITableAxis leftTableAxis = heatMapViewModel.LeftTableAxis;

            int widthProposal =
                (int) HeatMapSizeEstimator.GetProposedHeatMapSizeForAxis(topTableAxis, leftTableAxis,
                    minRowHeightOrColumnWidth,
                    maxWidth);
            int heightProposal =
                (int) HeatMapSizeEstimator.GetProposedHeatMapSizeForAxis(leftTableAxis, topTableAxis,
                    minRowHeightOrColumnWidth,
                    maxWidth);

            ReportImage reportImageHeatMap = new ReportImage
            {
                Data = imageHelper.RenderImage(heatMapViewModel, widthProposal, heightProposal),
                Name = DashboardDisplayNames.DisplayName(EpitopeBinningGuiStateModel.HeatMapDashboardElementId),
                Height = heightProposal,
                Width = widthProposal
            };

            ReportImageItemHeatMap reportImageItemHeatMap = new ReportImageItemHeatMap
            {
                HeatMap = reportImageHeatMap
            };
            reportCurveGroup?.Images.Add(reportImageItemHeatMap);
        }

        private static void AddBinChartImageData(EpitopeBinningViewModel epitopeBinningViewModel,
            IReportExportServiceImageHelper imageHelper, int size, ReportCurveGroup reportCurveGroup)
        {
            ReportImage reportImageBinChart = new ReportImage
            {
                Data = imageHelper.RenderImage(epitopeBinningViewModel.DashboardBinChartViewModel.BinChartViewModel, size, size),
                Name = DashboardDisplayNames.DisplayName(EpitopeBinningGuiStateModel.BinChartDashboardElementId),
                Height = size,
                Width = size
            };

            ReportImage reportImageBinChartLegend = null;
            if (epitopeBinningViewModel.DashboardBinChartViewModel.BinChartViewModel.IsTagLayerVisible)
            {
                RenderedImageResult renderedLegend = imageHelper.RenderImage(new ExportLegendViewModel
                {
                    Title = epitopeBinningViewModel.DashboardBinChartViewModel.BinChartViewModel.Legend.Title,
                    LegendItems = epitopeBinningViewModel.DashboardBinChartViewModel.BinChartViewModel.Legend.LegendItems.ToList()
                });
                reportImageBinChartLegend = new ReportImage
                {
                    Data = renderedLegend.ImageBase64,
                    Name = "Bin chart legend",
                    Height = renderedLegend.Height,
                    Width = renderedLegend.Width
                };
            }

            ReportImageItemBinChart reportImageItemBinChart = new ReportImageItemBinChart
            {
                BinChart = reportImageBinChart,
                BinChartLegend = reportImageBinChartLegend
            };

            reportCurveGroup?.Images.Add(reportImageItemBinChart);
        }

        private static void AddAntibodyNumberMapData(ReportCurveGroup reportCurveGroup, EpitopeBinningModel epitopeBinningModel, IReportExportServiceImageHelper imageHelper)
        {
            if (epitopeBinningModel.AntibodyNameModel.NameSetting == AntibodyNameSetting.ShortName)
            {
                List<AntibodyShortAndFullName> antibodyShortAndFullNames = new List<AntibodyShortAndFullName>();
                foreach (AntibodyData antibodyData in epitopeBinningModel.EpitopeBinningResultsProvider.GetResults().AllAntibodyData)
                {
                    AntibodyShortAndFullName antibodyShortAndFullName = new AntibodyShortAndFullName()
                    {
                        ShortName = antibodyData.ShortName,
                        FullName = antibodyData.FullName
                    };
                    antibodyShortAndFullNames.Add(antibodyShortAndFullName);
                }
                var antibodyNameMapViewModel = new ExportAntibodyNameMapViewModel(antibodyShortAndFullNames.Select(
                    a => new AntibodyShortAndFullNameViewModel(a.ShortName, a.FullName)).ToList());
                RenderedImageResult renderedAntibodyNameMap = imageHelper.RenderImage(antibodyNameMapViewModel);
                ReportImage reportImageAntibodyNameMap = new ReportImage
                {
                    Data = renderedAntibodyNameMap.ImageBase64,
                    Name = "Antibody number map",
                    Height = renderedAntibodyNameMap.Height,
                    Width = renderedAntibodyNameMap.Width
                };

                ReportImageItemAntibodyNameMap reportImageItemAntibodyNameMap = new ReportImageItemAntibodyNameMap
                {
                    AntibodyNameMapImage = reportImageAntibodyNameMap,
                    AntibodyShortAndFullNames = antibodyShortAndFullNames
                };
                reportCurveGroup?.Images.Add(reportImageItemAntibodyNameMap);
            }
        }
    }
}
