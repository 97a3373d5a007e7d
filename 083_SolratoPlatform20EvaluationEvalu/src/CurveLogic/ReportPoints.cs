/*
 * Holds one curve's report points as a list plus a dictionary keyed by ReportPointDataModelKey.
 * Key-based queries go through the dictionary and return null, false or 0 when the key is missing
 * or null. Injection-based queries scan the list in order and take the first match. The dictionary
 * is derived from the list and rebuilt by CreateCache after each replacement of the list, in both
 * constructors and in Add.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public class ReportPoints
    {
        /// <summary>
        /// The list fixes the order used by injection-based scans; _cache must be rebuilt after
        /// every change to it, or key lookups see old data.
        /// </summary>
        private IReadOnlyCollection<ReportPointDataModel> _reportPoints;
        private IReadOnlyDictionary<ReportPointDataModelKey, ReportPointDataModel> _cache;
        
        public ReportPoints(IEnumerable<ReportPointDataModel> reportPoints)
        {
            // ToList takes a snapshot, so later changes to the source sequence do not reach this
            // instance; a null sequence throws ArgumentNullException.
            _reportPoints = reportPoints.ToList();
            CreateCache();
        }

        public ReportPoints(ReportPoints reportPoints)
        {
            // The copy gets its own list, so Add on either instance leaves the other unchanged,
            // though the report point objects themselves are shared.
            _reportPoints = reportPoints._reportPoints.ToList();
            CreateCache();
        }

        /// <summary>
        /// The field is read when the property is accessed, so a sequence obtained before Add keeps
        /// enumerating the old list.
        /// </summary>
        public IEnumerable<ReportPointDataModelKey> Keys => _reportPoints.Select(rp => rp.ReportPointDataModelKey);

        public bool HasKey(ReportPointDataModelKey reportPointKey)
        {
            return GetReportPoint(reportPointKey) != null;
        }

        public ReportPointDataModel GetReportPoint(ReportPointDataModelKey reportPointKey)
        {
            // Guard needed because Dictionary.TryGetValue throws ArgumentNullException on a null
            // key.
            if (reportPointKey == null) { return null; }

            return _cache.TryGetValue(reportPointKey, out var reportPoint) ? reportPoint : null;
        }

        public void Add(ReportPoints reportPoints)
        {
            // Appends in order; if a key occurs in both sets, CreateCache throws ArgumentException
            // after _reportPoints has already been replaced, leaving the merged list beside the
            // old dictionary.
            _reportPoints = _reportPoints.Concat(reportPoints._reportPoints).ToList();
            CreateCache();
        }

        public IInjectionModel GetInjection(ReportPointDataModelKey reportPointKey)
        {
            return GetReportPoint(reportPointKey)?.InjectionModel;
        }

        /// <summary>
        /// Returns seconds.
        /// Returns 0 for a missing ReportPoint.
        /// </summary>
        /// <param name="reportPointKey"></param>
        /// <returns></returns>
        public virtual double Time(ReportPointDataModelKey reportPointKey)
        {
            // A missing point and a point at 0 seconds both give 0, so callers cannot tell them
            // apart from this value.
            return GetReportPoint(reportPointKey)?.Time ?? 0;
        }

        public double? AbsoluteResponse(ReportPointDataModelKey reportPointKey)
        {
            return GetReportPoint(reportPointKey)?.AbsoluteResponse;
        }

        public double? RelativeResponse(ReportPointDataModelKey reportPointKey)
        {
            return GetReportPoint(reportPointKey)?.RelativeResponse;
        }

        public double? Slope(ReportPointDataModelKey reportPointKey)
        {
            return GetReportPoint(reportPointKey)?.Slope;
        }

        public double? MolecularWeight(ReportPointDataModelKey reportPointKey)
        {
            var reportPoint = GetReportPoint(reportPointKey);
            // Null when the key is missing or the point has no injection; the key's
            // NamedSubInjection selects which part of the injection's type pattern supplies the
            // weight.
            if (reportPoint == null || !reportPoint.HasInjection) { return null; }

            return reportPoint.InjectionModel?.MolecularWeightFromTypePattern(reportPointKey.NamedSubInjection);
        }

        public bool IsBaseline(ReportPointDataModelKey reportPointKey)
        {
            var reportPoint = GetReportPoint(reportPointKey);
            return reportPoint != null && reportPoint.IsBaseline;
        }

        public int Window(ReportPointDataModelKey reportPointKey)
        {
            // A missing point gives a window of 0.
            return GetReportPoint(reportPointKey)?.Window ?? 0;
        }

        // Returns the Absolute Response of the Baseline Report Point preceding the given Injection.
        // If the InjectionTypeAndIndex is null, null is returned.
        // The reference report point of the injection's first non-baseline Report Point is used,
        // i.e. the first such report point with an InjectionTypeAndIndex equal to the given InjectionTypeAndIndex.
        public double? AbsoluteResponsePrecedingBaseline(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            var baselineReportPoint = FindPrecedingBaselineReportPoint(injectionTypeAndIndex);
            return baselineReportPoint?.AbsoluteResponse;
        }

        private ReportPointDataModel FindPrecedingBaselineReportPoint(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            if (injectionTypeAndIndex == null) { return null; }

            // HasInjection is checked first so InjectionModel is only read on points that have
            // one. E.g. list [B baseline of X, R1 of X with reference B, R2 of X with reference C]
            // returns B, because R1 is the first non-baseline point of X.
            return _reportPoints.FirstOrDefault(rp => rp.HasInjection && rp.InjectionModel.InjectionTypeAndIndexModel.Equals(injectionTypeAndIndex) && !rp.IsBaseline)?.ReferenceReportPoint;
        }

        public ReportPointDataModelKey ReferenceReportPointKey(ReportPointDataModelKey reportPointKey)
        {
            var reportPoint = GetReportPoint(reportPointKey);
            // Null when the key is missing or the point has no reference point.
            return reportPoint?.ReferenceReportPoint?.ReportPointDataModelKey;
        }

        public double? CaptureLevel(InjectionTypeAndIndexModel captureInjectionTypeAndIndex)
        {
            // The type string is matched with string.Equals, which is ordinal and case-sensitive,
            // so it must equal the stored ReportPointType exactly.
            return CaptureInjectionReportPointLevel(captureInjectionTypeAndIndex, "Capture level", ResponseType.RelativeResponse);
        }

        public double? AbsoluteCaptureBaselineLevel(InjectionTypeAndIndexModel captureInjectionTypeAndIndex)
        {
            return CaptureInjectionReportPointLevel(captureInjectionTypeAndIndex, "Capture baseline", ResponseType.AbsoluteResponse);
        }

        private double? CaptureInjectionReportPointLevel(InjectionTypeAndIndexModel captureInjectionTypeAndIndex, string captureReportPointType, ResponseType responseType)
        {
            if (captureInjectionTypeAndIndex == null) { return null; }

            // Collects every match although only the first is used; with several capture points of
            // the same type, the earliest in list order wins.
            var captureReportPoint = _reportPoints.Where(rp => rp.HasInjection
                                                              && rp.InjectionModel.InjectionTypeAndIndexModel.Equals(captureInjectionTypeAndIndex)
                                                              && string.Equals(rp.ReportPointType, captureReportPointType)).ToList();
            if (captureReportPoint.Count == 0) { return null; }
            switch (responseType)
            {
                case ResponseType.RelativeResponse:
                    return captureReportPoint.First().RelativeResponse;
                case ResponseType.AbsoluteResponse:
                    return captureReportPoint.First().AbsoluteResponse;
                }

            // Reached only for a ResponseType other than the two handled above.
            return null;
        }

        private void CreateCache()
        {
            // Throws ArgumentException on duplicate keys and ArgumentNullException on a null key,
            // so every report point needs a distinct non-null key.
            _cache = _reportPoints.ToDictionary(r => r.ReportPointDataModelKey, r => r);
        }
    }
}
