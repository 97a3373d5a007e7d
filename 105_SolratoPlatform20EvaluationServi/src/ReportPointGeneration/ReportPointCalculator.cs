/*
 * Computes each report point's absolute response from curve data, then its relative response
 * against the most recent baseline point. Execute runs two passes in a fixed order: the first
 * checks time order, clears old results and fills absolute values from XyValues, and the second
 * reads only those freshly set absolute values. A point whose location or values cannot be
 * calculated keeps null responses and is left out of the second pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.Services.ReportPointGeneration
{
    static class ReportPointCalculator
    {
        public static void Execute(ICollection<ReportPointDataModel> reportPoints, XyValues xyValues)
        {
            if (reportPoints == null)
            {
                throw new ArgumentNullException(nameof(reportPoints));
            }
            // The relative pass depends on the absolute responses set here, so swapping these
            // calls would compute relative values from cleared or stale data.
            ValidateAndSetAbsoluteResponse(reportPoints, xyValues);
            CalculateRelativeResponse(reportPoints);
        }

        private static void ValidateAndSetAbsoluteResponse(IEnumerable<ReportPointDataModel> reportPoints, XyValues xyValues)
        {
            double? previousTime = null;
            foreach (ReportPointDataModel reportPoint in reportPoints)
            {
                // Equal times are accepted and only a strictly decreasing time throws; points
                // before the unsorted one have already been reset and updated when the exception
                // leaves.
                if (previousTime != null && (double)previousTime > reportPoint.Time)
                {
                    throw new ArgumentException("Report points not sorted.", nameof(reportPoints));
                }
                previousTime = reportPoint.Time;

                // Clearing first ensures a point with no computable location or values ends with
                // null responses rather than results from an earlier run.
                reportPoint.AbsoluteResponse = null;
                reportPoint.RelativeResponse = null;

                ReportPointLocation location = xyValues.CalculateReportPointLocation((float)reportPoint.Time, reportPoint.Window);
                if (location != null)
                {
                    ReportPointValues values = xyValues.CalculateReportPointValues(location);
                    if (values != null)
                    {
                        // set time from the values (the calculated time might be slightly different)
                        reportPoint.Time = values.Point.X;

                        reportPoint.AbsoluteResponse = values.AbsoluteResponse;
                        reportPoint.LinearRegressionStandardDeviation = values.LinearRegressionStandardDeviation;
                        reportPoint.Slope = values.Slope;
                        reportPoint.StandardDeviation = values.StandardDeviation;
                    }
                }
            }
        }

        private static void CalculateRelativeResponse(IEnumerable<ReportPointDataModel> reportPoints)
        {
            ReportPointDataModel? precedingBaselineReportPoint = null;
            // Only points with an absolute response take part; for example, baseline A=10 gets 0
            // against itself, B=15 gets 5, baseline C=12 gets 2 against A and then becomes the
            // reference, and D=20 gets 8.
            foreach (ReportPointDataModel reportPoint in reportPoints.Where(rp => rp.AbsoluteResponse != null).ToList())
            {
                if (reportPoint.IsBaseline && precedingBaselineReportPoint == null)
                {
                    precedingBaselineReportPoint = reportPoint;
                }

                ReportPointDataModel? referenceReportPoint = GetReferenceReportPoint(reportPoint, precedingBaselineReportPoint);
                // Points before the first baseline have no reference and keep a null relative
                // response.
                if (referenceReportPoint != null)
                {
                    reportPoint.RelativeResponse = reportPoint.AbsoluteResponse - referenceReportPoint.AbsoluteResponse;
                    reportPoint.ReferenceReportPoint = referenceReportPoint;
                }
                if (reportPoint.IsBaseline)
                {
                    precedingBaselineReportPoint = reportPoint;
                }
            }
        }

        private static ReportPointDataModel? GetReferenceReportPoint(ReportPointDataModel reportPoint, ReportPointDataModel? precedingBaselineReportPoint)
        {
            // the relative response is calculated relative to the preceding baseline report point
            return precedingBaselineReportPoint;
        }
    }
}
