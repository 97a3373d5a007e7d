/*
 * Turns each visible sorted kinetics/affinity series into a ReportCurveGroup on the report item,
 * in the order given. Each group gets its group key (or "All"), a mapped acceptance state, an
 * optional group number and a samples chart. For some purposes it also gets a second, affinity
 * plot chart. Any exception stops the loop and is reported through the returned result instead of
 * propagating, and groups added before the failure stay on the item.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    internal class ReportExportServiceKineticsAffinitySeries
    {
        internal static ReportDataExportResult AddSeriesData(KineticsAffinityViewModel kineticsAffinityViewModel,
            Dictionary<string, int> groupKeyToNumberMap, IEnumerable<SeriesModel> visibleSortedSeries,
            ReportEvaluationItemBase reportEvalItem)
        {
            // Only the failure path sets fields here, so success is whatever
            // ReportDataExportResult holds when created.
            var reportDataExportResult = new ReportDataExportResult();
            try
            {
                var kineticsAffinityModel = kineticsAffinityViewModel.Model;
                // Read once and used only by the affinity plot chart.
                var isAffinityLogScale = kineticsAffinityModel.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale;

                foreach (var series in visibleSortedSeries)
                {
                    var reportGroup = new ReportCurveGroup
                    {
                        GroupKey = GetGroupKeyOrAll(series.GroupKey),
                        AcceptanceState = series.AcceptanceState.MapByName<ReportAcceptanceState>()
                    };
                    // A null map leaves groups unnumbered. With a map, a missing key throws
                    // KeyNotFoundException, which the catch below handles. The lookup uses the raw
                    // key, not the "All" substitute.
                    if (groupKeyToNumberMap != null)
                    {
                        reportGroup.GroupNumber = groupKeyToNumberMap[series.GroupKey];
                    }

                    var reportChart = ReportExportServiceKineticsAffinitySamplesChart.CreateSamplesChartWithCurves(kineticsAffinityViewModel, series,
                        kineticsAffinityModel);
                    reportGroup.Charts.Add(reportChart);

                    // && binds tighter than ||. So Kinetics needs the
                    // affinity thumbnail, while Affinity and KineticsAffinity always get
                    // the plot.
                    if (series.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics &&
                        kineticsAffinityModel.ThumbnailSettings.ThumbnailType == ThumbnailType.Affinity ||
                        series.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
                        series.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity)
                    {
                        // reportChart is reused for the plot chart, since the samples chart is
                        // already in the group. For example, Kinetics with an Affinity thumbnail
                        // gets two charts.
                        reportChart = ReportExportServiceKineticsAffinityPlotChart.CreateAffinityChartWithCurves(kineticsAffinityViewModel, series, kineticsAffinityModel, isAffinityLogScale);
                        reportGroup.Charts.Add(reportChart);
                    }

                    reportEvalItem.CurveGroups.Add(reportGroup);
                }
            }
            catch (Exception ex)
            {
                // The report shows a generic message, and only the exception's message is kept as
                // detail.
                reportDataExportResult.IsSuccess = false;
                reportDataExportResult.ErrorDescription = "Failed to add kinetics sample curve data.";
                reportDataExportResult.ErrorDescriptionDetailed = ex.Message;
            }

            return reportDataExportResult;
        }

        private static string GetGroupKeyOrAll(string groupKey)
        {
            // Null or empty keys become "All", so "" gives "All" and "G1" stays "G1".
            if (string.IsNullOrEmpty(groupKey))
            {
                return "All";
            }
            else
            {
                return groupKey;
            }
        }
    }
}
