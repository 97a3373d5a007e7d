/*
 * Derives numeric features from the report points of curves: single responses, slopes between two
 * points, ratios and baseline shifts. GetReportPointKey locates each point as the first
 * analyte-injection key with the given report point type. The value is then read either raw from
 * the report point or adjusted through the IAdjustedReportPointProvider, whose flags also tell
 * callers which adjustments are on. Missing points travel as null through the helpers and become
 * NaN in the float results through NormalizeValue and NormalizeClampedValue, so callers can filter
 * with float.IsNaN. The static filters split providers into analysis steps, samples and controls.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders
{
    public class BlsFeatureCalculationProvider
    {
        private readonly IAdjustedReportPointProvider _reportPointAdjustmentProvider;
        public BlsFeatureCalculationProvider(IAdjustedReportPointProvider reportPointAdjustmentProvider, IReferenceCurveProvider referenceCurveProvider)
        {
            _reportPointAdjustmentProvider = reportPointAdjustmentProvider;
            _referenceCurveProvider = referenceCurveProvider;
        }

        /// <summary>
        /// Used only for blank-adjusted reference binding. When it is null,
        /// CalculateAdjustedBindingToReference returns null.
        /// </summary>
        public CurveAdjustmentModelHandler CurveAdjustmentModelHandler;
        private readonly IReferenceCurveProvider _referenceCurveProvider;
        /// <summary>
        /// A missing adjustment provider counts as all adjustments being off.
        /// </summary>
        internal bool MwAdjustmentsActive => _reportPointAdjustmentProvider?.MwAdjustmentsActive ?? false;
        internal bool AfcAdjustmentsActive => _reportPointAdjustmentProvider?.AfcAdjustmentsActive ?? false;
        internal bool BlankAdjustmentsActive => _reportPointAdjustmentProvider?.BlankAdjustmentsActive ?? false;

        private static double? GetReportPointResponse(ReportPoints reportPoints, string type)
        {
            return GetReportPoint(reportPoints, type)?.RelativeResponse;
        }

        /// <summary>
        /// With blank adjustments on, both values come from CurveAdjustmentModelHandler, and
        /// referenceResponseType picks the reference point. Otherwise referenceResponseType is not
        /// used, and the unadjusted stability early response of the reference curve serves as the
        /// divisor.
        /// </summary>
        public float? CalculateBindingToReference(ICurveModel curve, string referenceResponseType)
        {
            if (BlankAdjustmentsActive) return CalculateAdjustedBindingToReference(curve, referenceResponseType);

            var referenceCurve = _referenceCurveProvider.GetReferenceCurve(curve);
            if (referenceCurve == null) return null;

            return CalculateRelativeBindingToReference("Analyte binding early", referenceCurve.ReportPoints, curve.ReportPoints);
        }


        public static float? CalculateRelativeBindingToReference(string type, ReportPoints referenceReportPoints, ReportPoints reportPoints)
        {
            var preInjection = GetReportPointResponse(referenceReportPoints, "Analyte stability early");
            var postInjection = GetReportPointResponse(reportPoints, type);
            if (postInjection == null || preInjection == null) return null;

            // Example: a binding response of 0.5 over a reference of 0.02 is clamped to 0.5 / 0.1
            // = 5, so a near-zero reference cannot make the ratio arbitrarily large.
            return NormalizeClampedValue(postInjection, preInjection);
        }

        private float? CalculateAdjustedBindingToReference(ICurveModel curve, string referenceResponseType)
        {
            var referenceCurve = _referenceCurveProvider.GetReferenceCurve(curve);
            if (referenceCurve == null) return null;

            var bindingType = "Analyte binding early";
            var preInjection = CurveAdjustmentModelHandler?.GetBlankAdjustedReportPointValue(referenceCurve, referenceResponseType);
            var postInjection = CurveAdjustmentModelHandler?.GetBlankAdjustedReportPointValue(curve, bindingType);

            if (postInjection == null || preInjection == null) return null;

            return NormalizeClampedValue(postInjection, preInjection);
        }



        /// <summary>
        /// Returns null when reportPoints is null or no key matches. Every reader below goes
        /// through ?. and therefore also yields null.
        /// </summary>
        private static ReportPointDataModel GetReportPoint(ReportPoints reportPoints, string type)
        {
            var key = GetReportPointKey(reportPoints, type);
            if (key == null) return null;
            return reportPoints.GetReportPoint(key);
        }

        private static double? GetAbsoluteReportPointResponse(ReportPoints reportPoints, string type)
        {
            return GetReportPoint(reportPoints, type)?.AbsoluteResponse;
        }

        private static double? GetReportPointTime(ReportPoints reportPoints, string type)
        {
            return GetReportPoint(reportPoints, type)?.Time;
        }

        /// <summary>
        /// Maps a missing response to NaN instead of null so that it can feed the float-based
        /// normalizers.
        /// </summary>
        internal static float GetResponse(ReportPoints reportPoints, string type)
        {
            var reportPointResponse = GetReportPointResponse(reportPoints, type);
            return reportPointResponse == null ? float.NaN : (float)reportPointResponse.Value;
        }

        /// <summary>
        /// Example: a response of 10 at time 100 and 40 at time 130 gives 30 / 30 = 1. Only the
        /// time gap is made absolute, so the sign follows the response change. A zero gap or any
        /// missing point yields NaN.
        /// </summary>
        internal static float CalculateSlope(ReportPoints reportPoints, string fromType, string toType)
        {
            var toResponse = GetReportPointResponse(reportPoints, toType);
            var fromResponse = GetReportPointResponse(reportPoints, fromType);
            var toTime = GetReportPointTime(reportPoints, toType);
            var fromTime = GetReportPointTime(reportPoints, fromType);
            var responseDifference = (toResponse.HasValue && fromResponse.HasValue) ? (double?)(toResponse.Value - fromResponse.Value) : null;
            var timeDifference = (toTime.HasValue && fromTime.HasValue) ? (double?)(toTime.Value - fromTime.Value) : null;
            return NormalizeValue(responseDifference, timeDifference);
        }

        /// <summary>
        /// Works like CalculateSlope but uses adjusted responses; the times stay unadjusted.
        /// </summary>
        internal float CalculateAdjustedSlope(ReportPoints reportPoints, string fromType, string toType)
        {
            var toResponse = GetAdjustedReportPointResponse(reportPoints, toType);
            var fromResponse = GetAdjustedReportPointResponse(reportPoints, fromType);
            var toTime = GetReportPointTime(reportPoints, toType);
            var fromTime = GetReportPointTime(reportPoints, fromType);
            var responseDifference = (toResponse.HasValue && fromResponse.HasValue) ? (double?)(toResponse.Value - fromResponse.Value) : null;
            var timeDifference = (toTime.HasValue && fromTime.HasValue) ? (double?)(toTime.Value - fromTime.Value) : null;
            return NormalizeValue(responseDifference, timeDifference);
        }

        /// <summary>
        /// Divides the baseline-corrected slope by the response at the starting point, with that
        /// divisor floored at 0.1 in magnitude.
        /// </summary>
        internal static float RelativeNormalizedSlope(ReportPoints reportPoints, string fromType, string toType)
        {
            var v = CalculateSlopeAndSubtractBaseline(reportPoints, fromType, toType);
            var normalizer = GetResponse(reportPoints, fromType);
            return NormalizeClampedValue(v, normalizer);
        }

        internal float AdjustedNormalizedSlope(ReportPoints reportPoints, string fromType, string toType)
        {
            var v = CalculateAdjustedSlope(reportPoints, fromType, toType);
            var normalizer = GetAdjustedReportPointResponse(reportPoints, fromType);
            return NormalizeClampedValue(v, normalizer);
        }

        internal static float CalculateSlopeAndSubtractBaseline(ReportPoints reportPoints, string fromType, string toType)
        {
            var slope = CalculateSlope(reportPoints, fromType, toType);
            double? baseline = GetReportPoint(reportPoints, "Analyte baseline")?.Slope;
            // A NaN slope stays NaN after the subtraction. A missing baseline point leaves the
            // slope unchanged.
            return baseline == null ? slope : slope - (float)baseline.Value;
        }

        /// <summary>
        /// Unlike NormalizeValue, this floors the divisor magnitude at clampingLevel, so a zero
        /// divisor gives value1 / 0.1 instead of NaN. NaN inputs are not null, so they pass the
        /// check and still produce NaN.
        /// </summary>
        internal static float NormalizeClampedValue(double? value1, double? value2, double clampingLevel = 0.1)
        {
            return (value1 != null && value2 != null) ? (float)(value1.Value / Math.Max(clampingLevel, Math.Abs(value2.Value))) : float.NaN;
        }

        internal static float RelativeNormalizedClamped(ReportPoints reportPoints, string fromType, string toType)
        {
            var fromResponse = GetResponse(reportPoints, fromType);
            var toResponse = GetResponse(reportPoints, toType);
            // The from response is the numerator and the to response is the clamped divisor.
            return NormalizeClampedValue(fromResponse, toResponse);
        }

        internal float AdjustedNormalizedClamped(ReportPoints reportPoints, string fromType, string toType)
        {
            var fromResponse = GetAdjustedReportPointResponse(reportPoints, fromType);
            var toResponse = GetAdjustedReportPointResponse(reportPoints, toType);
            return NormalizeClampedValue(fromResponse, toResponse);
        }

        internal static ReportPointDataModelKey GetReportPointKey(ReportPoints reportPoints, string type)
        {
            // Keys without an injection are excluded before InjectionTypeAndIndexModel is read.
            // When several keys match, the first in Keys order wins.
            return reportPoints?.Keys.FirstOrDefault(k =>
                  k.HasInjection &&
              k.InjectionTypeAndIndexModel.InjectionType.Equals(InjectionDataModelType.Analyte) &&
              k.ReportPointType.Equals(type));
        }

        /// <summary>
        /// Divides by the absolute value, so 3 over -2 gives 1.5. A zero or missing divisor gives
        /// NaN.
        /// </summary>
        internal static float NormalizeValue(double? value1, double? value2)
        {
            return (value1 != null && value2 != null && value2 != 0) ? (float)(value1.Value / Math.Abs(value2.Value)) : float.NaN;
        }

        internal static List<IFeatureAndLabelDataProvider> AnalysisReportPoints(List<IFeatureAndLabelDataProvider> dataProvider)
        {
            return dataProvider.Where(d => d.StepPurpose == CycleDataModel.StepPurposeDataModelType.Analysis).ToList();
        }

        internal static ControlDataModelType? ControlType(ReportPoints reportPoints, string type)
        {
            var key = GetReportPointKey(reportPoints, type);
            // Returns null when the point is missing. Callers compare with Equals, which is false
            // for a null nullable, so such providers count neither as samples nor as positive
            // controls.
            return key != null ? reportPoints.GetInjection(key).ControlTypeFromTypePattern(key.NamedSubInjection) : null;
        }

        internal static List<IFeatureAndLabelDataProvider> SampleReportPoints(List<IFeatureAndLabelDataProvider> dataProvider, string type)
        {
            return dataProvider.Where(d =>
            {
                var v = ControlType(d.ReportPoints, type);
                return v.Equals(ControlDataModelType.None);
            }).ToList();
        }

        public static float? CalculateBaselineShift(ReportPoints currentCycleReportPoints, ReportPoints nextCycleReportPoints)
        {
            var current = GetAbsoluteReportPointResponse(currentCycleReportPoints, "Analyte baseline");
            var future = GetAbsoluteReportPointResponse(nextCycleReportPoints, "Analyte baseline");
            // The nullable difference is null when either cycle lacks an analyte baseline, and
            // then the result is null. Otherwise it is the next cycle's absolute baseline minus
            // the current one.
            return future - current == null ? null : (float)(future - current);
        }

        public static bool DoesAnalyteBaselineExist(ReportPoints reportPoints)
        {
            return GetAbsoluteReportPointResponse(reportPoints, "Analyte baseline") != null;
        }

        internal float CalculateAssDifferenceVsStabilityEarly(ReportPoints reportPoints)
        {
            var responseEarly = GetAdjustedReportPointResponse(reportPoints, "Analyte binding early");
            var responseLate = GetAdjustedReportPointResponse(reportPoints, "Analyte binding late");
            var responseStabilityEarly = GetAdjustedReportPointResponse(reportPoints, "Analyte stability early");
            if (responseEarly == null || responseLate == null || responseStabilityEarly == null) return float.NaN;
            var diff = responseLate.Value - responseEarly.Value;
            // Unlike NormalizeClampedValue, this keeps the sign of the stability response. Early
            // 10, late 16 and stability -2 give 6 / -2 = -3, while stability 0.05 gives 6 / 0.1 =
            // 60. Any missing adjusted response gives NaN.
            return Math.Abs(responseStabilityEarly.Value) > 0.1 ? (float)(diff / responseStabilityEarly.Value) : (float)(diff / 0.1);
        }

        internal double? GetAdjustedReportPointResponse(ReportPoints reportPoints, string type)
        {
            var key = GetReportPointKey(reportPoints, type);
            if (key == null) return null;

            // Also returns null when no adjustment provider is set, even if the raw report point
            // exists.
            return _reportPointAdjustmentProvider?.AdjustReportPoint(reportPoints, key);
        }

        internal static double? GetReportPointSlope(ReportPoints reportPoints, string type)
        {
            return GetReportPoint(reportPoints, type)?.Slope;
        }

        /// <summary>
        /// Computes (check response - (drift slope * (check time - drift time) - drift response))
        /// divided by the clamped normalize response. Example: slope 2, drift time 10, check time
        /// 15 and drift response 4 give value 6. A check response of 20 leaves 14, and a normalizer
        /// of 7 gives 2. Any missing point makes the lifted arithmetic null and the result NaN.
        /// </summary>
        internal static float DriftCompensationInStabilityEarly(ReportPoints reportPoints, string driftType, string checkType, string normalizeType)
        {
            var timeCheck = GetReportPointTime(reportPoints, driftType);
            var slopeCheck = GetReportPointSlope(reportPoints, driftType);

            var value = slopeCheck * (GetReportPointTime(reportPoints, checkType) - timeCheck)
            - GetReportPointResponse(reportPoints, driftType);
            return NormalizeClampedValue(GetReportPointResponse(reportPoints, checkType) - value,
                GetReportPointResponse(reportPoints, normalizeType));
        }
    }
}
