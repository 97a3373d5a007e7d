/*
 * Builds solvent-corrected curves and the data around them: it corrects a curve's Y values sample
 * by sample against a reference curve, reduces injection spikes and marks the curve if any
 * corrected value came out NaN. FindCorrectableBaselineReportPoints on the reference curve picks
 * which injections drive the correction, and IsInAnalysisInjectionRange limits each one to X
 * values inside that injection's analysis sub-injections. Corrected values go into copied arrays,
 * so the input curve's values are not written to. The other methods build correction points from
 * report point spans, pick the min and max bulk lines, and list the parent curves of a corrected
 * curve.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.SolventCorrector;
using Solrato.SignalProcessing.SignalCorrection;
using Solrato.SignalProcessing.SignalCorrection.SolventCorrection;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    internal static class SolventCorrectionDataFactory
    {
        public static SolventCorrectionPoint CreateSolventCorrectionPoint(SolventCorrectionDataPoint p,
            IEnumerable<ReportPointDataModel> solventCorrectionRps, XyValues xyValues, XyValues refXyValues)
        {
            // First throws InvalidOperationException when no report point has p.ReportPointKey, so
            // the point's key must be present in solventCorrectionRps.
            var reportPoint = solventCorrectionRps.First(rp => rp.ReportPointDataModelKey.Equals(p.ReportPointKey));
            // X is narrowed to float. The four arrays hold the Y samples of the reference report
            // point and of the report point itself, first taken from the curve's values and then
            // from the reference curve's values.
            return new SolventCorrectionPoint(
                (float)p.Point.X,
                p.Point.Y,
                false,
                ReportPointData(xyValues, reportPoint.ReferenceReportPoint),
                ReportPointData(xyValues, reportPoint),
                ReportPointData(refXyValues, reportPoint.ReferenceReportPoint),
                ReportPointData(refXyValues, reportPoint));
        }
        /// <summary>
        /// Locates the report point's span from its time and window, cuts the values to the X range
        /// between that span's left and right points, keeps what CreateValidXyValues returns and
        /// gives back those Y values.
        /// </summary>
        private static double[] ReportPointData(XyValues xyValues, ReportPointDataModel rp)
        {
            var rpLocation = xyValues.CalculateReportPointLocation((float) rp.Time, rp.Window);
            return xyValues.CreateXyValuesFromX(rpLocation.LeftPoint.X, rpLocation.RightPoint.X)
                .CreateValidXyValues().YValues.ToArray();
        }

        /// <summary>
        /// A lazy iterator, so Position is set only as each item is enumerated. Ties go to the
        /// later element: for values 2, 5, 5 the second 5 is max. With one element, min and max are
        /// the same object, and its Position ends as Max.
        /// </summary>
        public static IEnumerable<BulkLine> BulkRangesFor(IReadOnlyCollection<BulkLine> relativeResponses)
        {
            // Aggregate throws on an empty sequence; this check turns empty input into an empty
            // result.
            if (!relativeResponses.Any())
            {
                yield break;
            }

            var min = relativeResponses.Aggregate((a, b) => a.Value < b.Value ? a : b);
            min.Position = BulkLinePosition.Min;
            yield return min;

            var max = relativeResponses.Aggregate((a, b) => a.Value > b.Value ? a : b);
            max.Position = BulkLinePosition.Max;
            yield return max;
        }

        /// <summary>
        /// The new curve gets the corrected curve and every source curve of the corrector as
        /// parents.
        /// </summary>
        public static CurveRelationshipModel CreateCurveRelationships (ICurveDataModel newCurve,
            ICurveDataModel curve, ISolventCorrector solventCorrection)
        {
            var curveRelationships = new Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships.
                CurveRelationshipModel(newCurve.CurveKey);

            curveRelationships.AddParentCurve(curve.CurveKey);
            foreach (var correctionCurve in solventCorrection.SourceCurves)
            {
                curveRelationships.AddParentCurve(correctionCurve.CurveKey);
            }

            return curveRelationships;
        }

        public static ICurveDataModel CreateSolventCorrectedCurve(ICurveDataModel curve, CycleModel cycle,
            ICurveDataModel refCurve, ISolventCorrector solventCorrector, IDespiker despiker,
            SolventCorrectionMarkers markerManager, SolventCorrectionMarkerMode markerMode)
        {
            var rps = curve.ReportPoints.ToList();
            // The new report points copy type, time, window, injection, baseline flag and
            // sub-injection data, so the corrected curve owns its own report point instances.
            var correctedRps = rps.Select(rp => new ReportPointDataModel(rp.ReportPointType, rp.Time, rp.Window,
                rp.InjectionModel, rp.IsBaseline, rp.SubInjectionIndex, rp.SubInjectionCount, rp.NamedSubInjection))
                .ToList();

            var curveXyPair = curve.XyValues;
            // ToArray makes new arrays, so the loop below changes only these copies.
            var curveXValues = curveXyPair.XValues.ToArray();
            var curveYValues = curveXyPair.YValues.ToArray();

            var referenceCurveXyPair = refCurve.XyValues;

            // Only the latest correctable baseline per injection that has an absolute response
            // drives the correction.
            var relevantReferenceReportPoints =
                FindCorrectableBaselineReportPoints(refCurve.ReportPoints).Where(rp => rp.AbsoluteResponse.HasValue).ToList();
            var solventCorrectionOutsideRange = false;
            foreach (var referenceRP in relevantReferenceReportPoints)
            {
                var injectionDataModel = referenceRP.InjectionModel;
                var absoluteResponse = referenceRP.AbsoluteResponse;
                // Every X sample is tested against each reference injection. Where two injection
                // ranges overlap, a sample is corrected again, starting from its already corrected
                // Y.
                for (var i = 0; i < curveXValues.Length; i++)
                {
                    if (!IsInAnalysisInjectionRange(injectionDataModel, curveXValues[i]))
                    {
                        continue;
                    }

                    // The corrector gets the current Y, the reference curve's Y interpolated at
                    // the same X, the reference absolute response and the cycle number.
                    curveYValues[i] = absoluteResponse.HasValue
                        ? solventCorrector.Correct(curveYValues[i],
                            referenceCurveXyPair.CalculateInterpolatedY(curveXValues[i]),
                            absoluteResponse.Value, cycle.CycleNumber)
                        : double.NaN;
                    // A NaN from the corrector stays in the curve and flags the curve as out of
                    // correction range.
                    if (double.IsNaN(curveYValues[i]))
                    {
                        solventCorrectionOutsideRange = true;
                    }
                }
            }

            var injections = relevantReferenceReportPoints.Select(rp => rp.InjectionModel).ToList();
            // Spikes are reduced only around the injections used for the correction, using their
            // analysis sub-injections.
            var xyPair = despiker.ReduceInjectionSpikes(new XyPair(curveXValues, curveYValues),
                injections, SubInjectionFilter.ForAnalysis);

            var correctedCurve = new SolventCorrectedCurveDataModel(curve, xyPair, correctedRps);
            // The marker is added only when the mode asks for it and at least one sample became
            // NaN.
            if (markerMode == SolventCorrectionMarkerMode.MarkCurvesOutsideCorrectionRange && solventCorrectionOutsideRange)
            {
                markerManager.MarkCurveAsOutsideCorrectionRange(correctedCurve);
            }

            return correctedCurve;
        }

        public static bool IsInAnalysisInjectionRange(IInjectionModel inject, float value)
        {
            return inject.SubInjections(SubInjectionFilter.ForAnalysis).Any(subInjection =>
                InInjectionRange(subInjection, value));
        }

        /// <summary>
        /// Groups baselines of correctable injection types by injection type and index, and keeps
        /// the latest one of each group. For example, baselines at times 10 and 30 for the same
        /// injection leave only the one at 30. ToList evaluates the query once.
        /// </summary>
        public static IEnumerable<ReportPointDataModel> FindCorrectableBaselineReportPoints(IEnumerable<ReportPointDataModel> reportPoints)
        {
            return reportPoints.Where(rp => rp.IsBaseline)
                .Where(rp => rp.HasInjection)
                .Where(rp =>SolventCorrectionTypes.CorrectableInjectTypes.Contains(rp.InjectionModel.InjectionType))
                .GroupBy(rp => rp.InjectionModel.InjectionTypeAndIndexModel)
                .Select(g => g.OrderBy(rp => rp.Time).Last()).ToList();
        }

        /// <summary>
        /// Both bounds are inclusive. A null StopTime leaves the range open at the end.
        /// </summary>
        private static bool InInjectionRange(IInjectWindow inject, float value)
        {
            return inject.StartTime <= value && value <= (inject.StopTime ?? double.MaxValue);
        }
    }
}
