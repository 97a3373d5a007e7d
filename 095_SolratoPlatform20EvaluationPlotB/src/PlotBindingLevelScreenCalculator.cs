/*
 * Computes response cutoffs and curve counts for a group of binding-level curves, and flags curves
 * that show unusual binding behavior. Callers first set the column that supplies each curve's
 * response value and the report point key that selects which curves a group includes, because
 * every query reads both. The response queries sort those responses and pick or average
 * neighbouring values for a requested percentage. The cutoff and real-percent queries also drop
 * any curve that a binding behavior marker flags. Per-curve marker flags sit in a cache keyed by
 * curve key; entries are created lazily and kept until ClearBindingBehaviorMarkers empties it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotBindingLevelScreenCalculator : IBindingLevelScreenCalculator
    {        
        /// <summary>
        /// Stays null until SetColumn is called, so any query that reaches CurveResponse before
        /// then throws a NullReferenceException.
        /// </summary>
        private ICurvePointSource _column;
        /// <summary>
        /// Passed to IncludedAnalyteCurves by every query, so changing it changes which curves a
        /// group contributes.
        /// </summary>
        private ReportPointDataModelKey _reportPointKey;
        /// <summary>
        /// Added to the highest response for a 0% request. FindIncludedCurvesAboveCutOff compares
        /// with &gt;=, so returning the highest response itself would still count the top curve as
        /// above.
        /// </summary>
        internal const double CutOffDelta = 0.1;

        /// <summary>
        /// Holds one marker record per curve key; entries persist across queries until
        /// ClearBindingBehaviorMarkers is called.
        /// </summary>
        private readonly Dictionary<IKey, BindingBehaviorMarkerData>
            _bindingBehaviorMarkers = new Dictionary<IKey, BindingBehaviorMarkerData>();

        /// <summary>
        /// Returns whether the column actually changed, using static Equals, so callers can skip
        /// recalculating when the same column is set again.
        /// </summary>
        public bool SetColumn(ICurvePointSource column)
        {
            if (Equals(_column, column))
                return false;

            _column = column;
            return true;
        }

        public void SetCurrentReportPointKey(ReportPointDataModelKey reportPointKey)
        {
            _reportPointKey = reportPointKey;
        }

        /// <summary>
        /// Uses every included curve, without the binding behavior marker filter that
        /// FindCutOffForNoOfIncludedCurvesAbove applies. An empty group yields 0, 0% yields the
        /// highest response plus CutOffDelta, and 100% yields the lowest response.
        /// </summary>
        public virtual double ResponseFor(BindingLevelGroupModel group, double percentPointsAbove)
        {
            var responses = group.IncludedAnalyteCurves(_reportPointKey).Select(CurveResponse).ToList();
            responses.Sort();
            if (!responses.Any()) return 0;
            if (Math.Abs(percentPointsAbove) < double.Epsilon)
                return responses.Last() + CutOffDelta;
            if (Math.Abs(percentPointsAbove - 100) < double.Epsilon)
                return responses.First();

            // Maps the percentage onto the ascending list from the top. For example, with 5
            // responses and 30%, 4 * 0.7 = 2.8 floors to 2, so responses[2] and responses[3] are
            // averaged.
            var approximateIndex = (int)Math.Floor((responses.Count - 1) * (1 - percentPointsAbove / 100));
            if (responses.Count != approximateIndex + 1)
                return (responses[approximateIndex] + responses[approximateIndex + 1]) / 2;
            // Reached when the group has a single curve: index 0 equals Count - 1, so there is no
            // neighbour to average with.
            return responses[approximateIndex];
        }

        public virtual int NumberOfPoints(BindingLevelGroupModel group)
        {
            return group.IncludedAnalyteCurves(_reportPointKey).Count();
        }

        public virtual int NumberOfPointsAboveResponse(BindingLevelGroupModel group, double response)
        {
            return FindIncludedCurvesAboveCutOff(group, response).Count();
        }

        // response boundary inclusive, must hold true for >= responseBoundary
        public IEnumerable<ICurveModel> FindIncludedCurvesAboveCutOff(BindingLevelGroupModel curveGroupModel,
            double responseBoundary)
        {
            return curveGroupModel.IncludedAnalyteCurves(_reportPointKey)
                .Where(c => CurveResponse(c) >= responseBoundary);
        }

        /// <summary>
        /// Returns a response such that about the requested share of all included curves lie at or
        /// above it. It picks from the marker-filtered curves and returns null for a null
        /// percentage or when no curve survives the filter.
        /// </summary>
        public double? FindCutOffForNoOfIncludedCurvesAbove(BindingLevelGroupModel curveGroupModel,
            double? percentOfCurvesAbove)
        {
            if (percentOfCurvesAbove == null) return null;

            var curvesIncluded = curveGroupModel.IncludedAnalyteCurves(_reportPointKey)
                .Where(IsBelowBindingBehaviorMarker).OrderBy(CurveResponse).ToList();
            if (!curvesIncluded.Any())
            {
                return null;
            }

            if (Math.Abs((double)percentOfCurvesAbove) < double.Epsilon)
                return CurveResponse(curvesIncluded.Last()) + CutOffDelta;
            if (Math.Abs((double)percentOfCurvesAbove - 100) < double.Epsilon)
                return CurveResponse(curvesIncluded.First());


            // count never zero as it would mean no curves are included - all switches are off
            var noOfPoints = curvesIncluded.Count;
            // noOfPoints != 0 always, as curvesIncluded is never empty
            var allPoints = (double)NumberOfPoints(curveGroupModel);
            // The share is taken of all included curves, while the index is taken in the filtered
            // list. With 10 curves, 8 unflagged and 30%, this gives 3 and exactNoOfPoints = 5, so
            // curvesIncluded[4] and curvesIncluded[5] are averaged.
            var percentOfAllPoints = allPoints * percentOfCurvesAbove / 100;
            var exactNoOfPoints = noOfPoints - percentOfAllPoints;

            // Only true for a percentage of zero or below, because a positive percentage always
            // makes exactNoOfPoints smaller than noOfPoints.
            if (exactNoOfPoints >= noOfPoints)
                return CurveResponse(curvesIncluded.Last());
            // Covers requests for more curves above the cutoff than the filtered list holds. The
            // lowest filtered response is the best cutoff available.
            if (exactNoOfPoints < 1)
                return CurveResponse(curvesIncluded.First());

            var approximateIndex = (int)Math.Floor((double)exactNoOfPoints);
            // approximateIndex-1 and approximateIndex >= 0, and <= count-1 as exactNoOfPoints can not be furher then end of curvesIncluded
            return (CurveResponse(curvesIncluded[approximateIndex - 1]) +
                    CurveResponse(curvesIncluded[approximateIndex])) / 2;
        }

        /// <summary>
        /// Reports what percentage is actually achievable when flagged curves are excluded. It
        /// returns null for a group with no included curves, so the static overload never divides
        /// by zero.
        /// </summary>
        public int? FindRealPercentFromTargetPercentage(BindingLevelGroupModel curveGroupModel, int percentOfCurvesAbove)
        {
            var curvesIncluded = curveGroupModel.IncludedAnalyteCurves(_reportPointKey)
                .Where(IsBelowBindingBehaviorMarker).OrderBy(CurveResponse).ToList();
            var noOfPoints = NumberOfPoints(curveGroupModel);
            if (noOfPoints == 0)
                return null;
            return FindRealPercentFromTargetPercentage(noOfPoints, curvesIncluded.Count, percentOfCurvesAbove);
        }

        /// <summary>
        /// Rounds the target count, caps it at the number of unflagged curves and converts it back
        /// to a percentage. For example, 10 points, 8 unflagged and 90% give round(9) = 9, capped
        /// to 8, which is 80. Math.Round rounds halves to even, so 5 points at 50% give 2.5 -&gt;
        /// 2, which is 40.
        /// </summary>
        public static int? FindRealPercentFromTargetPercentage(int noOfPoints, int curvesCount, int targetPercent)
        {
            return
                (int)
                    Math.Round(
                        (Math.Min(Math.Round(noOfPoints*targetPercent/100.0), curvesCount)/noOfPoints)*100.0);
        }


        /// <summary>
        /// The column value is converted with the invariant culture, so string values parse the
        /// same way regardless of the machine's locale.
        /// </summary>
        internal virtual double CurveResponse(ICurveModel curve)
        {
            return Convert.ToDouble(_column.ValueFor(curve), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Counts curves at or above the boundary that no binding behavior marker flags.
        /// </summary>
        public int CalculateNoOfPointsBelowBindingBehaviorMarkerAboveCutOff(BindingLevelGroupModel curveGroupModel,
            double responseBoundary)
        {
            List<ICurveModel> curves = FindIncludedCurvesAboveCutOff(curveGroupModel, responseBoundary).ToList();
            // Distinct uses the curves' default equality, so a curve that appears twice in the
            // group is counted once.
            return CalculateAllBindingBehaviorMarkerPointsBelow(curves).Distinct().Count();
        }

        public int CalculateNoOfPointsBelowBindingBehaviorMarkerAll(BindingLevelGroupModel curveGroupModel)
        {
            return CalculateAllBindingBehaviorMarkerPointsBelow(curveGroupModel).Count();
        }

        private IEnumerable<ICurveModel> CalculateAllBindingBehaviorMarkerPointsBelow(
            BindingLevelGroupModel curveGroupModel)
        {
            return curveGroupModel.IncludedAnalyteCurves(_reportPointKey).Where(IsBelowBindingBehaviorMarker);
        }

        private IEnumerable<ICurveModel> CalculateAllBindingBehaviorMarkerPointsBelow(IEnumerable<ICurveModel> curves)
        {
            return curves.Where(IsBelowBindingBehaviorMarker);
        }


        /// <summary>
        /// Creates a record lazily on the first request for a curve key. Its three flags stay null
        /// until the Calculate methods set them.
        /// </summary>
        public IBindingBehaviorMarkerData BindingLevelDataFor(ICurveModel curve)
        {
            BindingBehaviorMarkerData data;
            if (_bindingBehaviorMarkers.TryGetValue(curve.CurveKey, out data))
                return data;
            data = new BindingBehaviorMarkerData(curve);
            _bindingBehaviorMarkers[curve.CurveKey] = data;
            return data;
        }

        public void ClearBindingBehaviorMarkers()
        {
            _bindingBehaviorMarkers.Clear();
        }

        /// <summary>
        /// A curve counts as below unless one of its three flags equals "Yes". Null, "No" and "N/A"
        /// all pass, so a curve whose flags were never calculated is kept. The call also adds a
        /// cache entry as a side effect.
        /// </summary>
        public bool IsBelowBindingBehaviorMarker(ICurveModel curve)
        {
            IBindingBehaviorMarkerData data = BindingLevelDataFor(curve);
            return !string.Equals(data.Slope, BindingBehaviorMarkerData.AboveBindingBehaviorMarker)
                   && data.SlowDissociation != BindingBehaviorMarkerData.AboveBindingBehaviorMarker
                   && data.RLargerThanRmax != BindingBehaviorMarkerData.AboveBindingBehaviorMarker;
        }

        /// <summary>
        /// Holds the three "Yes"/"No"/"N/A" flags for one curve, each computed from that curve's
        /// report points against a caller-supplied threshold.
        /// </summary>
        internal class BindingBehaviorMarkerData : IBindingBehaviorMarkerData
        {
            private readonly ICurveModel _curve;
            internal const string AboveBindingBehaviorMarker = "Yes";
            internal const string BelowBindingBehaviorMarker = "No";
            private const string Nan = "N/A";

            public string Slope { get; internal set; }
            public string SlowDissociation { get; internal set; }
            public string RLargerThanRmax { get; internal set; }

            internal BindingBehaviorMarkerData(ICurveModel curve)
            {
                _curve = curve;
            }

            /// <summary>
            /// Returns "None" when no flag is "Yes", the display name of the single flag that is
            /// "Yes", or "Multiple" when two or three are.
            /// </summary>
            public string BindingBehaviorMarker
            {
                get
                {
                    var bindingBehaviorMarkerCounter = 0;
                    var bindingBehaviorMarker = "None";

                    if (Slope != null && Slope.Equals(AboveBindingBehaviorMarker))
                    {
                        bindingBehaviorMarkerCounter++;
                        bindingBehaviorMarker = BoundaryColumnType.Slope.ToDisplayName();
                    }

                    if (SlowDissociation != null && SlowDissociation.Equals(AboveBindingBehaviorMarker))
                    {
                        bindingBehaviorMarkerCounter++;
                        bindingBehaviorMarker = BoundaryColumnType.SlowDissociation.ToDisplayName();
                    }

                    if (RLargerThanRmax != null && RLargerThanRmax.Equals(AboveBindingBehaviorMarker))
                    {
                        bindingBehaviorMarkerCounter++;
                        bindingBehaviorMarker = BoundaryColumnType.RLargerThanRmax.ToDisplayName();
                    }

                    return bindingBehaviorMarkerCounter <= 1 ? bindingBehaviorMarker : "Multiple";
                }
            }

            /// <summary>
            /// Computes the slope between the early and late binding report points as (R_late -
            /// R_early) / (t_late - t_early). For example, early t = 10 with R = 5 and late t = 20
            /// with R = 25 give 2. Any missing name or report point yields null.
            /// </summary>
            private double? CalculateSlopeVal(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex)
            {
                var lateReportPointName =
                    ReportPointTypes.GetBindingLateName(injectionTypeAndIndexAndSubIndex);
                if (lateReportPointName == null) return null;

                var earlyReportPointName =
                    ReportPointTypes.GetBindingEarlyName(injectionTypeAndIndexAndSubIndex);
                if (earlyReportPointName == null) return null;

                var bindingLateKey = new ReportPointDataModelKey(injectionTypeAndIndexAndSubIndex,
                    lateReportPointName);
                if (!_curve.ReportPoints.HasKey(bindingLateKey)) return null;

                var bindingEarlyKey =
                    new ReportPointDataModelKey(injectionTypeAndIndexAndSubIndex,
                        earlyReportPointName);
                if (!_curve.ReportPoints.HasKey(bindingEarlyKey)) return null;

                var deltaTime = _curve.ReportPoints.Time(bindingLateKey) -
                                _curve.ReportPoints.Time(bindingEarlyKey);
                var rLate = _curve.ReportPoints.RelativeResponse(bindingLateKey);
                var rEarly = _curve.ReportPoints.RelativeResponse(bindingEarlyKey);
                var deltaR = rLate - rEarly;

                // A zero time difference returns null instead of dividing by zero.
                if (Math.Abs(deltaTime) < double.Epsilon) return null;
                return deltaR / deltaTime;
            }

            /// <summary>
            /// Computes ligand level × analyte molecular weight / ligand molecular weight. For
            /// example, 1000 RU × 50,000 / 150,000 ≈ 333.3.
            /// </summary>
            private double? CalculateTheoreticalRmax(
                InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndex)
            {
                var bindingEarlyReportPointName =
                    ReportPointTypes.GetBindingEarlyName(injectionTypeAndIndexAndSubIndex);
                if (bindingEarlyReportPointName == null) return null;

                var bindingEarlyKey = new ReportPointDataModelKey(injectionTypeAndIndexAndSubIndex,
                    bindingEarlyReportPointName);
                if (!_curve.ReportPoints.HasKey(bindingEarlyKey)) return null;

                var ligandLevelRu =
                    _curve.LigandModel.CaptureOrImmobilizedLigandLevel(
                        injectionTypeAndIndexAndSubIndex.InjectionTypeAndIndexModel);
                var analyteMolecularWeight =
                    _curve.ReportPoints.MolecularWeight(bindingEarlyKey);
                var ligandMolecularWeight =
                    _curve.LigandModel.LigandMolecularWeight(
                        injectionTypeAndIndexAndSubIndex.InjectionTypeAndIndexModel);
                // A missing or zero ligand molecular weight gives null, so no division by zero
                // occurs.
                if (ligandMolecularWeight == null || Math.Abs((double) ligandMolecularWeight) < double.Epsilon) 
                    return null;

                var numerator = ligandLevelRu * analyteMolecularWeight;
                var denominator = (double?)ligandMolecularWeight;
                return numerator / denominator;
            }

            /// <summary>
            /// Sets Slope to "N/A" when the model is null or no slope can be computed.
            /// </summary>
            public void CalculateBindingBehaviorMarkerSlope(
                InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel, double slopeThreshold)
            {
                if (injectionTypeAndIndexAndSubIndexModel == null)
                {
                    Slope = Nan;
                    return;
                }
                var slope = CalculateSlopeVal(injectionTypeAndIndexAndSubIndexModel);
                if (slope == null)
                {
                    Slope = Nan;
                    return;
                }
                // This comparison is inclusive (>=), unlike the strict > used for the other two
                // flags.
                Slope = slope >= slopeThreshold ? AboveBindingBehaviorMarker : BelowBindingBehaviorMarker;
            }

            public void CalculateBindingBehaviorMarkerSlowDissociation(
                InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel,
                double slowDissociationThreshold)
            {
                // Set to "N/A" up front, so every early return leaves that value and only a
                // complete computation overwrites it.
                SlowDissociation = Nan;
                if (injectionTypeAndIndexAndSubIndexModel == null)
                {
                    return;
                }
                var reportPointName =
                    ReportPointTypes.GetStabilityEarlyName(injectionTypeAndIndexAndSubIndexModel.InjectionType);
                if (reportPointName == null)
                {
                    return;
                }
                var reportPointKey = new ReportPointDataModelKey(injectionTypeAndIndexAndSubIndexModel, reportPointName);
                if (!_curve.ReportPoints.HasKey(reportPointKey))
                {
                    return;
                }
                var rRelativeStabilityEarly = _curve.ReportPoints.RelativeResponse(reportPointKey);
                // The early stability relative response must strictly exceed the threshold to be
                // flagged.
                SlowDissociation = rRelativeStabilityEarly > slowDissociationThreshold
                    ? AboveBindingBehaviorMarker
                    : BelowBindingBehaviorMarker;
            }

            public void CalculateBindingBehaviorMarkerRLargerThanRmax(
                InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel,
                double rLargerThanRmaxThreshold)
            {
                // Defaults to "N/A", so each early return leaves the flag in that state.
                RLargerThanRmax = Nan;
                if (injectionTypeAndIndexAndSubIndexModel == null)
                {
                    return;
                }
                var theoreticalRmax = CalculateTheoreticalRmax(injectionTypeAndIndexAndSubIndexModel);
                if (theoreticalRmax == null)
                {
                    return;
                }
                var bindingEarlyReportPointName =
                    ReportPointTypes.GetBindingEarlyName(injectionTypeAndIndexAndSubIndexModel);
                if (bindingEarlyReportPointName == null)
                {
                    return;
                }
                var bindingEarlyKey = new ReportPointDataModelKey(injectionTypeAndIndexAndSubIndexModel,
                    bindingEarlyReportPointName);
                if (!_curve.ReportPoints.HasKey(bindingEarlyKey))
                {
                    return;
                }
                var rRelativeBindingEarly = _curve.ReportPoints.RelativeResponse(bindingEarlyKey);

                // Flags a curve whose early binding response exceeds the theoretical Rmax by more
                // than the threshold. For example, Rmax 333.3, threshold 10 and response 350 give
                // "Yes".
                RLargerThanRmax = rRelativeBindingEarly > theoreticalRmax + rLargerThanRmaxThreshold
                    ? AboveBindingBehaviorMarker
                    : BelowBindingBehaviorMarker;
            }
        }
    }
}
