/*
 * Chooses the injection and report point on which sensorgram curves should be aligned, working
 * over whatever curves the filter model currently passes. The preferred inject is tried first from
 * the response injection and then from the variable injection. Each candidate is accepted only
 * when every current curve has it. Both report point choices build on that inject: each looks up a
 * matching point on the first curve and keeps it only if every curve has an equal key. Nothing is
 * cached beyond the two models, so each call reads the filter's current curves afresh.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models
{
    public class SensorgramPreferredAlignments : IPreferredAlignments
    {
        private readonly CurveFilterModel _filterModel;
        private readonly VariableAndResponseInjectionsModel _variableAndResponseInjections;
        public SensorgramPreferredAlignments(CurveFilterModel filterModel, VariableAndResponseInjectionsModel variableAndResponseInjections)
        {
            _filterModel = filterModel;
            _variableAndResponseInjections = variableAndResponseInjections;
        }
        public IEnumerable<ICurveModel> CurrentCurves()
        {
            return _filterModel.FilteredCurves;
        }
        public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> AvailableInjects()
        {
            // Guards First() in GetInjectionsFromAllCurves, which would throw on an empty
            // sequence.
            if (!CurrentCurves().Any()) return Enumerable.Empty<InjectionTypeAndIndexAndSubIndexModel>();
            return GetInjectionsFromAllCurves();
        }
        private IEnumerable<InjectionTypeAndIndexAndSubIndexModel> GetInjectionsFromAllCurves()
        {
            IEnumerable<InjectionTypeAndIndexAndSubIndexModel> enumerable = CurrentCurves().First().Injections.InjectionTypeAndIndexAndSubIndexModels; //Get curve 1's inject models
            // The fold is seeded with the first curve's models, so that curve is unioned with
            // itself, which is harmless because Union drops duplicates; the combined sequence is
            // deferred and is only built when enumerated.
            return CurrentCurves().Aggregate(enumerable, (current, curve) => curve.Injections.InjectionTypeAndIndexAndSubIndexModels.Union(current));  //Combine with each models from each curve
        }
        public InjectionTypeAndIndexAndSubIndexModel PreferredInject()
        {
            // The match key combines the response injection's type and index with a sub-injection
            // index derived from its injection type and named sub-injection.
            var preferredInject =
                InjectionTypeAndIndexAndSubIndexModel.CreateAsMatchKey(_variableAndResponseInjections.ResponseInjection.ToTypeAndIndexIgnoreNamedSubInjection(),
                                                                          PreferredAlignmentsHelper.GetSubInjectionIndex(_variableAndResponseInjections.ResponseInjection.InjectionType, _variableAndResponseInjections.ResponseInjection.NamedSubInjection));
            if (AllCurvesHaveInject(preferredInject)) return preferredInject;
            var alternativePreferredInject = InjectionTypeAndIndexAndSubIndexModel.CreateAsMatchKey(
                _variableAndResponseInjections.VariableInjection.ToTypeAndIndexIgnoreNamedSubInjection(),
                PreferredAlignmentsHelper.GetSubInjectionIndex(_variableAndResponseInjections.VariableInjection.InjectionType, _variableAndResponseInjections.VariableInjection.NamedSubInjection));
            if (AllCurvesHaveInject(alternativePreferredInject)) return alternativePreferredInject;
            // Null means neither injection is present on all curves, and both report point methods
            // then return null as well. With no current curves, All is vacuously true, so the
            // response key is returned.
            return null;
        }
        private bool AllCurvesHaveInject(InjectionTypeAndIndexAndSubIndexModel injection)
        {
            bool allCurvesHaveResponse = CurrentCurves().All(curve => curve.Injections.GetSubInjection(injection) != null);
            return allCurvesHaveResponse;
        }
        public IEnumerable<ReportPointDataModelKey> AvailableReportPoints()
        {
            // Distinct relies on the key's equality, so a report point present on several curves
            // appears once.
            return CurrentCurves()
                .SelectMany(c => c.ReportPoints.Keys)
                .Select(rp => rp)
                .Distinct();
        }
        public ReportPointDataModelKey PreferredReportPoint()
        {

            var preferedInject = PreferredInject();

            if (preferedInject == null) return null;

            var curves = CurrentCurves().ToList();

            if (!curves.Any()) return null;

            var firstCurve = curves[0];
            
            // Only the type and index part of the preferred key is compared, so its sub-injection
            // index plays no part here; the first matching key in the first curve's order wins.
            var reportPoint = firstCurve.ReportPoints.Keys
                .FirstOrDefault(rp => rp.HasInjection && rp.InjectionTypeAndIndexModel.Equals(preferedInject.InjectionTypeAndIndexModel));

            if (reportPoint != null)
            {
                // A baseline point is used as it is; otherwise the point's reference report point
                // is taken in its place.
                var referenceValue = firstCurve.ReportPoints.IsBaseline(reportPoint) ? reportPoint : firstCurve.ReportPoints.ReferenceReportPointKey(reportPoint);
                if (referenceValue == null)
                {
                    return null;
                }

                // The chosen key must exist on every curve, compared by key equality, or there is
                // no preference.
                if (AllCurvesHaveReportPoint(curves, referenceValue))
                {
                    return referenceValue;
                }
            }

            return null;
        }

        public ReportPointDataModelKey PreferredReportPointForNormalize(ReportPointDataModelKey reportPointToAvoid)
        {
            var preferedInject = PreferredInject();

            if (preferedInject == null) return null;

            var curves = CurrentCurves().ToList();

            if (!curves.Any()) return null;

            var firstCurve = curves[0];
            
            // Baseline points and the point to avoid are skipped, so the result never equals
            // reportPointToAvoid. Unlike PreferredReportPoint, the matching point itself is
            // returned rather than its reference.
            var reportPoint = firstCurve.ReportPoints.Keys.Where(r => !firstCurve.ReportPoints.IsBaseline(r) && !Equals(r, reportPointToAvoid))
                .FirstOrDefault(rp => rp.HasInjection && rp.InjectionTypeAndIndexModel.Equals(preferedInject.InjectionTypeAndIndexModel));

            if (reportPoint == null) return null;

            if (AllCurvesHaveReportPoint(curves, reportPoint))
            {
                return reportPoint;
            }

            return null;
        }

        /// <summary>
        /// Takes the list already built by the caller, so the filter's curves are not read again;
        /// an empty list yields true.
        /// </summary>
        private static bool AllCurvesHaveReportPoint(IEnumerable<ICurveModel> curves, ReportPointDataModelKey reportPointKey)
        {
            bool allCurvesHaveReportPoint = curves.All(curve => curve.ReportPoints.Keys.Any(rp => rp.Equals(reportPointKey)));
            return allCurvesHaveReportPoint;
        }
    }
}
