    /*
     * Builds the concentration-curve part of an exported report from the live concentration view
     * model. AddCurveData walks every thumbnail group and creates a calibration chart, a control
     * sample chart and a sample chart, in that order. Each chart gets one single-point
     * ReportCurveRun per data point, and the calibration and sample charts also get fitted curves
     * sampled at 100 x positions. The calibration curve type setting (Preceding, Average or
     * Trends) picks the point colours, the coordinate mapping and which fits are drawn. The
     * show-excluded-data flag picks which points are exported. Any exception inside the loop is
     * caught once and returned in the result.
     */
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Solrato.Platform20.Common.CurveMath;
    using Solrato.Platform20.Common.JalviRo.Api;
    using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
    using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
    using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels;
    using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
    using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
    using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

    namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Concentration
    {
        internal static class ReportExportServiceConcentrationCurve
        {
            /// <summary>
            /// Fills reportEvalItem.CurveGroups in place and uses the returned result only for
            /// errors, setting it to failed when any step throws, including the
            /// ArgumentOutOfRangeException raised by the helpers for an unhandled curve type.
            /// </summary>
            internal static ReportDataExportResult AddCurveData(ReportEvaluationItemBase reportEvalItem, ConcentrationViewModel concentrationViewModel)
            {
                var reportDataExportResult = new ReportDataExportResult();

                try
                {
                    var model = concentrationViewModel.Model;

                    // Cast throws InvalidCastException if a group is not a
                    // ConcentrationThumbnailViewModel, which the catch below turns into a failed
                    // result.
                    foreach (var thumbnailGroupViewModel in concentrationViewModel.DashboardThumbnailsViewModel.ThumbnailListViewModel.Groups.Cast<ConcentrationThumbnailViewModel>())
                    {
                        var thumbnailGroup = thumbnailGroupViewModel.Group;

                        var reportCurveGroup = new ReportCurveGroup
                        {
                            GroupKey = thumbnailGroup.GroupKey,
                            MultiThumbnailCaption = thumbnailGroupViewModel.GroupName
                        };

                        {
                            // Each chart sits in its own block so the name reportChart can be
                            // reused, and the block order fixes the order of Charts in the group:
                            // calibration, control sample, then sample.
                            var reportChart = ReportExportServiceConcentrationChart.CreateCalibrationChart(concentrationViewModel, model, thumbnailGroupViewModel, thumbnailGroup);

                            SetCalibrationChartCurves(concentrationViewModel, thumbnailGroup, reportChart);

                            reportCurveGroup.Charts.Add(reportChart);
                        }

                        {
                            var reportChart = ReportExportServiceConcentrationChart.CreateControlSampleChart(concentrationViewModel, model, thumbnailGroupViewModel);

                            SetControlSampleChartCurves(concentrationViewModel, thumbnailGroup, reportChart);

                            reportCurveGroup.Charts.Add(reportChart);
                        }

                        {
                            var reportChart = ReportExportServiceConcentrationChart.CreateSampleChart(concentrationViewModel, model, thumbnailGroupViewModel, thumbnailGroup);

                            SetSampleChartCurves(concentrationViewModel, thumbnailGroup, reportChart);

                            reportCurveGroup.Charts.Add(reportChart);
                        }

                        // The group is appended only after all three charts are built, so on
                        // failure earlier groups stay in the report but the failing group is not
                        // added.
                        reportEvalItem.CurveGroups.Add(reportCurveGroup);
                    }
                }
                catch (Exception e)
                {
                    // Only e.Message is kept as detail; the exception type and stack trace are
                    // dropped.
                    reportDataExportResult.IsSuccess = false;
                    reportDataExportResult.ErrorDescription = "Failed to add concentration curve data.";
                    reportDataExportResult.ErrorDescriptionDetailed = e.Message;
                }

                return reportDataExportResult;
            }

            /// <summary>
            /// Exports the calibration points of all calibration curves in the group as one flat
            /// list, then adds fitted curves chosen by the calibration curve type; Preceding and
            /// Average share the calibration fits, Trends uses the trend fits.
            /// </summary>
            private static void SetCalibrationChartCurves(ConcentrationViewModel concentrationViewModel, ConcentrationThumbnailGroupModel thumbnailGroup, ReportChart reportChart)
            {
                // With excluded data shown, each curve contributes
                // IncludedAndExcludedCalibrationPoints; otherwise only IncludedCalibrationPoints,
                // so hidden points never reach the report.
                var points = concentrationViewModel.IsExcludedDataShown ? thumbnailGroup.CalibrationCurves.SelectMany(c => c.IncludedAndExcludedCalibrationPoints).ToList() : thumbnailGroup.CalibrationCurves.SelectMany(c => c.IncludedCalibrationPoints).ToList();
                var model = concentrationViewModel.Model;
                var bestChannelNormalizationMode = model.BestChannelNormalizationMode;
                // The selected data-label column may be null, in which case SetDataLabel leaves
                // the runs without labels.
                var curveSourceColumn = model.CalibrationChart.DataLabels.Selected;

                foreach (var point in points)
                {
                    var reportCurve = new ReportCurveRun
                    {
                        CurveKey = point.CurveKey.AsString()
                    };
                    // The run is added to the chart before it is filled, so a throw in the helpers
                    // below leaves a partly filled run in this chart.
                    reportChart.Curves.Add(reportCurve);

                    ReportExportServiceCurveHelper.SetCurveMetadata(reportCurve, point.Curve, model.VariableAndResponseInjectionProvider);
                    SetCalibrationColorAndXyValues(concentrationViewModel, point, bestChannelNormalizationMode, reportCurve);
                    SetDataLabel(curveSourceColumn, point, reportCurve);
                }

                var colorMap = concentrationViewModel.ColorMap;
                // The logarithmic flag decides how the fitted curves' x samples are spaced in
                // SetFittedCurves.
                var isLogaritmic = concentrationViewModel.DashboardPlotsViewModel.CalibrationChartSettingsViewModel.SettingsViewModel.XAxis.IsLogarithmic;

                switch (concentrationViewModel.CalibrationSettingsViewModel.CalibrationCurveType)
                {
                case CalibrationCurveType.Preceding:
                case CalibrationCurveType.Average:
                    SetFittedCalibrationCurves(thumbnailGroup, bestChannelNormalizationMode, colorMap, isLogaritmic, reportChart);
                    break;

                case CalibrationCurveType.Trends:
                    SetFittedTrendCurves(thumbnailGroup, bestChannelNormalizationMode, colorMap, isLogaritmic, reportChart);
                    break;

                default:
                    // Reached for a curve type added later; the exception is caught by
                    // AddCurveData and reported as a failed export.
                    throw new ArgumentOutOfRangeException(nameof(concentrationViewModel), "Unhandled CalibrationCurveType value.");
                }
            }

            /// <summary>
            /// Sets the run's label from the point's curve and the selected column; with no column
            /// selected, DataLabel keeps whatever value it already has.
            /// </summary>
            private static void SetDataLabel(CurveSourceColumnModel dataLabel, PointModel point, ReportCurve reportCurve)
            {
                if (dataLabel != null)
                {
                    reportCurve.DataLabel = ConcentrationColumnDisplayNames.Format(point.Curve, dataLabel);
                }
            }

            private static void SetControlSampleChartCurves(ConcentrationViewModel concentrationViewModel, ConcentrationThumbnailGroupModel thumbnailGroup, ReportChart reportChart)
            {
                // With excluded data hidden, only points whose Included flag is true are exported;
                // otherwise the full list is used as is.
                var points = concentrationViewModel.IsExcludedDataShown ? thumbnailGroup.IncludedAndExcludedControlSamplePoints : thumbnailGroup.IncludedAndExcludedControlSamplePoints.Where(p => p.Included).ToList();

                var model = concentrationViewModel.Model;

                var bestChannelNormalizationMode = model.BestChannelNormalizationMode;
                var curveSourceColumn = model.ControlSampleChart.DataLabels.Selected;

                foreach (var point in points)
                {
                    var reportCurve = new ReportCurveRun
                    {
                        CurveKey = point.CurveKey.AsString()
                    };
                    reportChart.Curves.Add(reportCurve);

                    ReportExportServiceCurveHelper.SetCurveMetadata(reportCurve, point.Curve, model.VariableAndResponseInjectionProvider);
                    // Control sample points are always drawn in the black point colour, whatever
                    // the calibration curve type.
                    SetControlSampleColorAndXyValues(point, bestChannelNormalizationMode, reportCurve);
                    SetDataLabel(curveSourceColumn, point, reportCurve);
                }
            }

            private static void SetSampleChartCurves(ConcentrationViewModel concentrationViewModel, ConcentrationThumbnailGroupModel thumbnailGroup, ReportChart reportChart)
            {
                // Same filtering rule as for control samples: show excluded data exports every
                // point, otherwise only Included points.
                var points = concentrationViewModel.IsExcludedDataShown ? thumbnailGroup.IncludedAndExcludedSamplePoints : thumbnailGroup.IncludedAndExcludedSamplePoints.Where(p => p.Included).ToList();

                var model = concentrationViewModel.Model;

                var bestChannelNormalizationMode = model.BestChannelNormalizationMode;
                var curveSourceColumn = model.SampleChart.DataLabels.Selected;

                foreach (var point in points)
                {
                    var reportCurve = new ReportCurveRun
                    {
                        CurveKey = point.CurveKey.AsString()
                    };
                    reportChart.Curves.Add(reportCurve);

                    ReportExportServiceCurveHelper.SetCurveMetadata(reportCurve, point.Curve, model.VariableAndResponseInjectionProvider);
                    SetSampleColorAndXyValues(point, bestChannelNormalizationMode, reportCurve);
                    SetDataLabel(curveSourceColumn, point, reportCurve);
                }

                // In trends mode the sample chart gets no fitted curves; in the
                // other modes it reuses the calibration fits, and the trend fits are not drawn
                // here.
                if (concentrationViewModel.CalibrationSettingsViewModel.CalibrationCurveType == CalibrationCurveType.Trends)
                    return;

                var colorMap = concentrationViewModel.ColorMap;
                // Fitted x samples on the sample chart follow the calibration chart's x-axis
                // setting, the same flag used in SetCalibrationChartCurves.
                var isLogaritmic = concentrationViewModel.DashboardPlotsViewModel.CalibrationChartSettingsViewModel.SettingsViewModel.XAxis.IsLogarithmic;

                SetFittedCalibrationCurves(thumbnailGroup, bestChannelNormalizationMode, colorMap, isLogaritmic, reportChart);
            }

            private static void SetFittedCalibrationCurves(ConcentrationThumbnailGroupModel thumbnailGroup, ChannelNormalizationMode mode, ConcentrationColorMap colorMap, bool isLogaritmic, ReportChart reportChart)
            {
                // Curve view models are built from the group's calibration curves with the
                // normalization mode and colour map, so fitted colours match the plotted curves.
                IEnumerable<CalibrationCurveViewModel> fittedCalibrationCurveViewModels = ConcentrationChartCurves.CreateCalibrationCurveViewModels(thumbnailGroup.CalibrationCurves, mode, colorMap);

                SetFittedCurves(isLogaritmic, fittedCalibrationCurveViewModels, reportChart);
            }

            private static void SetFittedTrendCurves(ConcentrationThumbnailGroupModel thumbnailGroup, ChannelNormalizationMode mode, ConcentrationColorMap colorMap, bool isLogaritmic, ReportChart reportChart)
            {
                // Uses the group's CalibrationTrends rather than CalibrationCurves; the variable
                // name is shared with the calibration variant but holds trend view models.
                IEnumerable<TrendCurveViewModel> fittedCalibrationCurveViewModels = ConcentrationChartCurves.CreateTrendCurveViewModels(thumbnailGroup.CalibrationTrends, mode, colorMap);

                SetFittedCurves(isLogaritmic, fittedCalibrationCurveViewModels, reportChart);
            }

            /// <summary>
            /// Adds one ReportCurve per fitted curve view model, evaluated at 100 x positions
            /// between the curve's data bounds MinX and MaxX. Each curve gets its colour string and
            /// its Number as legend key.
            /// </summary>
            private static void SetFittedCurves(bool isLogaritmic, IEnumerable<ICalibrationOrTrendCurveViewModel> curveViewModels, ReportChart reportChart)
            {
                foreach (var fittedCalibrationCurveViewModel in curveViewModels)
                {
                    var reportCurve = new ReportCurve();
                    reportChart.FittedCurves.Add(reportCurve);

                    // Every curve view model passed here must also implement ICalculatedCurve; if
                    // one does not, the cast throws InvalidCastException, which AddCurveData
                    // catches.
                    var calculatedCurve = (ICalculatedCurve)fittedCalibrationCurveViewModel;

                    // The choice between a logarithmic and a linear array keeps the samples evenly
                    // spread on the axis as it is shown, so the exported line looks like the
                    // on-screen fit.
                    double[] xValues = isLogaritmic ? ArrayFactory.CreateLogarithmicArray(calculatedCurve.CurveDataBounds.MinX, calculatedCurve.CurveDataBounds.MaxX, 100) : ArrayFactory.CreateLinearArray(calculatedCurve.CurveDataBounds.MinX, calculatedCurve.CurveDataBounds.MaxX, 100);
                    // Y values are computed from the same x array, so XValues and YValues end up
                    // the same length for each fitted curve.
                    double[] yValues = calculatedCurve.CalculateYValues(xValues);

                    reportCurve.XValues.AddRange(xValues);
                    reportCurve.YValues.AddRange(yValues);

                    reportCurve.CurveColorRgb = calculatedCurve.Color.ToString();
                    reportCurve.LegendKey = fittedCalibrationCurveViewModel.Number;
                }
            }

            /// <summary>
            /// Colours a calibration point and maps it to chart coordinates according to the curve
            /// type, writing exactly one x and one y value into the run.
            /// </summary>
            private static void SetCalibrationColorAndXyValues(ConcentrationViewModel concentrationViewModel, PointModel point, ChannelNormalizationMode mode, ReportCurve reportCurve)
            {
                Point? calibrationPoint;

                ChartColor curveColor;

                switch (concentrationViewModel.CalibrationSettingsViewModel.CalibrationCurveType)
                {
                case CalibrationCurveType.Preceding:
                case CalibrationCurveType.Average:
                    // In Preceding and Average mode the point colour comes from the colour map
                    // through CalibrationChartViewModel.PointColor.
                    curveColor = CalibrationChartViewModel.PointColor(point, concentrationViewModel.ColorMap);

                    reportCurve.CurveColorRgb = ChartColors.GetBrushFromColor(curveColor).ToString();
                    calibrationPoint = CalibrationChartViewModel.ToCalibrationPoint(point, mode);
                    break;

                // Trend points use the black point colour and trend coordinates,
                // not the calibration mapping.
                case CalibrationCurveType.Trends:
                    curveColor = ConcentrationChartPoints.CreateBlackPoints(point);

                    reportCurve.CurveColorRgb = ChartColors.GetBrushFromColor(curveColor).ToString();
                    calibrationPoint = TrendChartViewModel.ToTrendPoint(point, mode);
                    break;

                default:
                    // Same guard as in SetCalibrationChartCurves; the two switches must be
                    // extended together when a curve type is added.
                    throw new ArgumentOutOfRangeException(nameof(concentrationViewModel), "Unhandled CalibrationCurveType value.");
                }

                // A point that cannot be mapped (null Point) is written as NaN for both
                // coordinates, so the run still holds one x and one y and the lists stay aligned.
                reportCurve.XValues.Add(calibrationPoint.HasValue ? calibrationPoint.Value.X : double.NaN);
                reportCurve.YValues.Add(calibrationPoint.HasValue ? calibrationPoint.Value.Y : double.NaN);
            }

            /// <summary>
            /// Colours a control sample point black and maps it with ControlSampleChartViewModel,
            /// using NaN for both values when no position is returned.
            /// </summary>
            private static void SetControlSampleColorAndXyValues(PointModel point, ChannelNormalizationMode mode, ReportCurve reportCurve)
            {
                ChartColor curveColor = ConcentrationChartPoints.CreateBlackPoints(point);

                reportCurve.CurveColorRgb = ChartColors.GetBrushFromColor(curveColor).ToString();

                Point? controlSamplePoint = ControlSampleChartViewModel.ToControlSamplePoint(point, mode);

                reportCurve.XValues.Add(controlSamplePoint.HasValue ? controlSamplePoint.Value.X : double.NaN);
                reportCurve.YValues.Add(controlSamplePoint.HasValue ? controlSamplePoint.Value.Y : double.NaN);
            }

            /// <summary>
            /// Colours a sample point black and maps it with SampleChartViewModel; as with the
            /// other mappers, an unmapped point becomes a NaN pair rather than being skipped.
            /// </summary>
            private static void SetSampleColorAndXyValues(PointModel point, ChannelNormalizationMode mode, ReportCurve reportCurve)
            {
                ChartColor curveColor = ConcentrationChartPoints.CreateBlackPoints(point);

                reportCurve.CurveColorRgb = ChartColors.GetBrushFromColor(curveColor).ToString();

                Point? samplePoint = SampleChartViewModel.ToSamplePoint(point, mode);

                reportCurve.XValues.Add(samplePoint.HasValue ? samplePoint.Value.X : double.NaN);
                reportCurve.YValues.Add(samplePoint.HasValue ? samplePoint.Value.Y : double.NaN);
            }
        }
    }
