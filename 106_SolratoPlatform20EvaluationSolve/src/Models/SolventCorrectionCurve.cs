/*
 * Holds one cycle's reference, active and reference-subtracted curves and builds a solvent
 * correction fit from them. The constructor pairs the relative responses of the two curves at each
 * "Solvent level" report point into the points of a FittedSolventCorrectionCurve. The fit is
 * rebuilt only when RecreateFittedCurve is called. Range checks, correction and outlier exclusion
 * all go through whichever fitted instance is current. The sensorgram methods pick one of the
 * three curves by SensorgramType and can shift it by its earliest baseline point, while the
 * validation methods check that report point windows fall inside the curve data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Point = System.Windows.Point;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    public class SolventCorrectionCurve
    {
        internal Guid RunId
        {
            get { return Cycle.RunId; }
        }

        public ICurveDataModel RefCurve { get; }
        private ICurveDataModel ActCurve { get; }
        public ICurveDataModel RefSubCurve { get; }
        /// <summary>
        /// Replaced by the constructor and by RecreateFittedCurve, so Chi2, Y0, Correct and the
        /// range checks always read the latest fit.
        /// </summary>
        public FittedSolventCorrectionCurve FittedCurve { get; private set; }
        /// <summary>
        /// When false, IsCorrectionFor rejects every query, so the curve is no longer used as a
        /// correction.
        /// </summary>
        public bool IsIncluded { get; set; }

        public int CycleNumber
        {
            get { return Cycle.CycleNumber; }
        }

        private CycleModel Cycle { get; }

        public float? Temperature
        {
            get { return Cycle.Temperature; }
        }

        public FlowCellType FlowCell { get; }
        public string CurveName { get; }
        public double? Chi2 => FittedCurve.Chi2;
        public double? Y0 => FittedCurve.Y0;

        public int Channel
        {
            get { return ActCurve.CurveOrigin.FlowChannel; }
        }

        public int RunNumber
        {
            get { return Cycle.RunNumber; }
        }

        public string ImmobilizedLigand
        {
            get { return RefSubCurve.ImmobilizationDataModel.LigandName; }
        }

        public double? ImmobilizedLevel
        {
            get
            {
                return RefSubCurve.ImmobilizationDataModel.ImmobilizationLevel;
            }
        }

        public SolventCorrectionCurve(CycleModel cycle, bool isIncluded,
            ICurveDataModel refCurve, ICurveDataModel actCurve, ICurveDataModel refSubCurve)
        {
            Cycle = cycle;
            IsIncluded = isIncluded;
            // CreateCurveName is static and only reads its argument, so it can run before the
            // curve properties are set.
            CurveName = CreateCurveName(refSubCurve);
            RefCurve = refCurve;
            ActCurve = actCurve;
            RefSubCurve = refSubCurve;
            FlowCell = refSubCurve.CurveOrigin.FlowCell;
            // Must come after RefCurve and RefSubCurve are assigned, because CalculatePoints reads
            // both.
            FittedCurve = new FittedSolventCorrectionCurve(CalculatePoints());
        }

        public void RecreateFittedCurve()
        {
            FittedCurve = new FittedSolventCorrectionCurve(CalculatePoints());
        }

        private static string CreateCurveName(ICurveDataModel refSubCurve)
        {
            // Prefixes "Fc=" to the flow cell's display name.
            return "Fc=" + refSubCurve.CurveOrigin.FlowCell.ToDisplayName();
        }

        /// <summary>
        /// Matches only when the curve is included and the channel, run, flow cell and temperature
        /// are all equal. The temperature comparison is exact, so 25.0 and 25.01 do not match,
        /// while two null temperatures do.
        /// </summary>
        public bool IsCorrectionFor(Guid runId, CycleModel cycle, int channel, FlowCellType flowCell)
        {
            if (!IsIncluded) return false;
            if (Channel != channel) return false;
            if (!RunId.Equals(runId)) return false;
            if (!FlowCell.Equals(flowCell)) return false;
            return cycle.Temperature.Equals(Temperature);
        }

        public static bool HaveCorrectionPoints(ICurveDataModel curve)
        {
            return curve.ReportPoints.Any(IsSolventCorrection);
        }

        /// <summary>
        /// Takes the solvent points from RefCurve only, then looks up the same keys in both curves.
        /// </summary>
        private IEnumerable<SolventCorrectionDataPoint> CalculatePoints()
        {
            return CreatePoints(
                RefCurve.ReportPoints.Where(IsSolventCorrection)
            );
        }

        private static bool IsSolventCorrection(ReportPointDataModel rp)
        {
            // An exact, case-sensitive comparison, so any other spelling of the type is not
            // treated as a solvent point.
            return rp.ReportPointType == "Solvent level";
        }

        private IEnumerable<SolventCorrectionDataPoint> CreatePoints(IEnumerable<ReportPointDataModel> reportPoints)
        {
            foreach (var reportPoint in reportPoints)
            {
                // RelativeResponse uses First, so a key that is present in RefCurve but missing
                // from RefSubCurve throws InvalidOperationException.
                var x = RelativeResponse(RefCurve, reportPoint.ReportPointDataModelKey);
                var y = RelativeResponse(RefSubCurve, reportPoint.ReportPointDataModelKey);
                // Points where either response is null are dropped. A reference response of 120.5
                // and a subtracted response of 3.2 give the point (120.5, 3.2), tagged with its
                // key and, if there is one, the key of its reference report point.
                if (x.HasValue && y.HasValue)
                    yield return new SolventCorrectionDataPoint(reportPoint.ReportPointDataModelKey,
                        reportPoint.ReferenceReportPoint?.ReportPointDataModelKey, new Point(x.Value, y.Value));
            }
        }

        private static double? RelativeResponse(ICurveDataModel curve, ReportPointDataModelKey reportPointKey)
        {
            return curve.ReportPoints.First(rp => rp.ReportPointDataModelKey.Equals(reportPointKey)).RelativeResponse;
        }

        public ReportPointDataModel FindReportPoint(SensorgramType type, ReportPointDataModelKey reportPointKey)
        {
            var curve = CurveFromType(type);
            var rp = curve.ReportPoints.FirstOrDefault(r => r.ReportPointDataModelKey.Equals(reportPointKey));
            // Callers can rely on a non-null AbsoluteResponse; both a missing key and a null
            // response end in the same exception.
            if (rp?.AbsoluteResponse == null)
                throw new InvalidOperationException($"The report point or any of its required members is null.");
            return rp;
        }

        /// <summary>
        /// Unlike CalculatePoints, this method walks the "Solvent level" points of RefSubCurve. For
        /// each point, it checks the time StopTime minus timeBeforeStop in both curves, for example
        /// 60 - 10 = 50. Points without a StopTime are skipped, and an empty set passes.
        /// </summary>
        public bool IsSolventCorrectionReportPointDefinitionOK(double timeBeforeStop, int window)
        {
            var absoluteResponseReportPoints = RefSubCurve.ReportPoints.Where(rp => rp.ReportPointType == "Solvent level");
            foreach (var rp in absoluteResponseReportPoints)
            {
                if (rp.InjectionModel.StopTime != null && !IsReportPointDefinitionOK(RefSubCurve, (float)(rp.InjectionModel.StopTime.GetValueOrDefault() - timeBeforeStop), window))
                    return false;

                if (rp.InjectionModel.StopTime != null && !IsReportPointDefinitionOK(RefCurve, (float)(rp.InjectionModel.StopTime.GetValueOrDefault() - timeBeforeStop), window))
                    return false;

            }
            return true;
        }

        /// <summary>
        /// The baseline counterpart of the check above: it uses each "Solvent baseline" point's
        /// StartTime minus timeBeforeStart and checks it in both curves.
        /// </summary>
        public bool IsBaselineSolventCorrectionReportPointDefinitionOK(double timeBeforeStart, int window)
        {
            var absoluteResponseReportPoints = RefSubCurve.ReportPoints.Where(rp => rp.ReportPointType == "Solvent baseline");
            foreach (var rp in absoluteResponseReportPoints)
            {
                if (!IsReportPointDefinitionOK(RefSubCurve, (float)(rp.InjectionModel.StartTime - timeBeforeStart), window))
                    return false;

                if (!IsReportPointDefinitionOK(RefCurve, (float)(rp.InjectionModel.StartTime - timeBeforeStart), window))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Fails when no location can be computed. If a location exists but the curve has no x
        /// values, the check passes. Otherwise the window's start must not precede the first
        /// sample: time 5 with window 5 gives 5 - 2.5 = 2.5, which must be at least the first x
        /// value, and the division by 2.0 keeps half-widths of odd windows.
        /// </summary>
        private static bool IsReportPointDefinitionOK(ICurveDataModel curve, float time, int window)
        {
            var location = curve.XyValues.CalculateReportPointLocation(time, window);
            if (location == null) return false;
            if (!curve.XyValues.XValues.Any()) return true;
            return time - (window / 2.0) >= curve.XyValues.XValues.First();
        }

        /// <summary>
        /// Returns the negated time of the earliest baseline, so a baseline at 120 gives -120. It
        /// returns 0 when alignment is off or there is no baseline.
        /// </summary>
        public float FindXAlignment(SensorgramType type, bool alignSensorgrams)
        {
            if (!alignSensorgrams)
                return 0;
            var curve = CurveFromType(type);
            var firstBaseline = FirstBaseline(curve);
            // A baseline with no absolute response still gives the x shift, matching the handling
            // in SensorgramXyValues.
            if (firstBaseline != null)
                return -1 * (float)firstBaseline.Time;

            return 0;
        }

        public ISampleData SensorgramPoints(SensorgramType type, bool alignSensorgrams)
        {
            return new XyValuesSampleData(SensorgramXyValues(type, alignSensorgrams));
        }

        public XyValues SensorgramXyValues(SensorgramType type, bool alignSensorgrams)
        {
            var curve = CurveFromType(type);
            if (!alignSensorgrams)
                return AlignmentCurveModel.GetAlignedXyValues(curve.XyValues, 0, 0);

            var firstBaseline = FirstBaseline(curve);
            if (firstBaseline == null)
                return AlignmentCurveModel.GetAlignedXyValues(curve.XyValues, 0, 0);

            var firstBaselineTime = (float)(-1 * firstBaseline.Time);
            // A null response propagates through the multiplication and falls back to 0. A
            // baseline at time 120 with response 500 gives offsets (-120, -500).
            var firstBaselineResponse = (float)(firstBaseline.AbsoluteResponse * -1 ??
                                        0.0);
            return AlignmentCurveModel.GetAlignedXyValues(curve.XyValues, firstBaselineTime, firstBaselineResponse);
        }

        private static ReportPointDataModel FirstBaseline(ICurveDataModel curve)
        {
            // Returns the baseline point with the smallest Time, or null when the curve has no
            // baseline points.
            return curve.ReportPoints
                .Where(rp => rp.IsBaseline).OrderBy(rp => rp.Time).FirstOrDefault();
        }

        /// <summary>
        /// The comparison is strict, so a value equal to the range's maximum still counts as
        /// inside.
        /// </summary>
        internal bool AboveSolventCorrectionRange(double value, int extrapolationRange)
        {
            var pointRange = FittedCurve.PointRange(extrapolationRange);
            return value > pointRange.Max;
        }

        internal bool BelowSolventCorrectionRange(double value, int extrapolationRange)
        {
            var pointRange = FittedCurve.PointRange(extrapolationRange);
            return value < pointRange.Min;
        }

        /// <summary>
        /// A bulk line is flagged only when it lies beyond the bound on its own side: a Min line
        /// below the minimum, or a Max line above the maximum. A Min line above the maximum is not
        /// flagged.
        /// </summary>
        internal bool OutsideSolventCorrectionRange(BulkLine line, int extrapolationRange)
        {
            return (BelowSolventCorrectionRange(line.Value, extrapolationRange)
                    && line.Position == BulkLinePosition.Min) ||
                   (AboveSolventCorrectionRange(line.Value, extrapolationRange)
                    && line.Position == BulkLinePosition.Max);
        }

        /// <summary>
        /// Same selection as the private FirstBaseline, but for the curve chosen by type.
        /// </summary>
        public ReportPointDataModel FirstBaseline(SensorgramType type)
        {
            return
                CurveFromType(type).ReportPoints.Where(rp => rp.IsBaseline).OrderBy(rp => rp.Time).FirstOrDefault();
        }

        private ICurveDataModel CurveFromType(SensorgramType type)
        {
            switch (type)
            {
                case SensorgramType.Ref:
                    return RefCurve;
                case SensorgramType.RefSub:
                    return RefSubCurve;
                case SensorgramType.Act:
                    return ActCurve;
                default:
                    // Any SensorgramType value without a case here throws rather than falling back
                    // to a default curve.
                    throw new InvalidEnumArgumentException(type.ToString());
            }
        }

        internal double Correct(double value, int extrapolationRange)
        {
            return FittedCurve.Correct(value, extrapolationRange);
        }

        internal void ExcludeOutliers(IEnumerable<int> outlierIndexes)
        {
            // Marks points on the current fit only. RecreateFittedCurve replaces that fit with one
            // built from newly created points.
            FittedCurve.ExcludeOutliers(outlierIndexes);
        }

        internal int[] ExcludedPointIndexes()
        {
            // The indexes are positions in FittedCurve.Points. Each one is found with IndexOf,
            // which scans the list for every excluded point.
            return FittedCurve.Points
                .Where(p => p.Excluded)
                .Select(p => FittedCurve.Points.IndexOf(p))
                .ToArray();
        }
    }
}
