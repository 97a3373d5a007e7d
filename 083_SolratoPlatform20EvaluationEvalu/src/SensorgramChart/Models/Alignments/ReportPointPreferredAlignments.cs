/*
 * Chooses the report point and injection to align the curves that the callback currently supplies,
 * looking only at report points and injections that every one of those curves has. The preferred
 * report point comes from the user's selected report point: if all curves agree on one reference
 * key for it, that key is used. Otherwise the first name in a fixed priority list that matches a
 * shared report point is used. PreferredInject builds an injection match key from that report
 * point, but only when every curve has it. Each call asks the callback again, so results follow
 * whatever curves and selection it holds at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments
{
    public class ReportPointPreferredAlignments : IPreferredAlignments
    {
        /// <summary>
        /// Supplies the curves and the selected report point; nothing from it is cached here.
        /// </summary>
        private readonly IPreferredReportPointCallback _callback;

        public ReportPointPreferredAlignments(IPreferredReportPointCallback callback)
        {
            _callback = callback;
        }

        public IEnumerable<CurveLogic.ICurveModel> CurrentCurves()
        {
            return _callback.CurrentCurves();
        }

        public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> AvailableInjects()
        {
            // With no curves there is nothing to intersect, and returning early keeps First in the
            // helper from throwing.
            if (!CurrentCurves().Any()) return Enumerable.Empty<InjectionTypeAndIndexAndSubIndexModel>();

            return GetInjectionsAvailableInAllCurves();
        }

        private IEnumerable<InjectionTypeAndIndexAndSubIndexModel> GetInjectionsAvailableInAllCurves()
        {
            var firstCurve = CurrentCurves().First().Injections.InjectionTypeAndIndexAndSubIndexModels;
            // Seeded with the first curve's list and intersected with every curve, so only
            // injections present in all curves remain; Intersect also drops duplicates.
            return CurrentCurves().Aggregate(firstCurve, (current, curve) => curve.Injections.InjectionTypeAndIndexAndSubIndexModels.Intersect(current));
        }

        public InjectionTypeAndIndexAndSubIndexModel PreferredInject()
        {
            var reportPoint = ReportPointToUse();

            // The key is built from the report point's injection type and index, plus a
            // sub-injection index that the helper derives from its named sub-injection.
            if (reportPoint != null && CurrentCurves().All(c => c.ReportPoints.HasKey(reportPoint)))
                return InjectionTypeAndIndexAndSubIndexModel.CreateAsMatchKey(reportPoint.InjectionTypeAndIndexModel, PreferredAlignmentsHelper.GetSubInjectionIndex(reportPoint.InjectionTypeAndIndexAndSubIndexModel.InjectionType, reportPoint.InjectionTypeAndIndexAndSubIndexModel.ToNamedSubInjection()));

            return null;
        }

        public ReportPointDataModelKey PreferredReportPoint()
        {
            return ReportPointToUse();
        }
        
        public ReportPointDataModelKey PreferredReportPointForNormalize(ReportPointDataModelKey reportPointToAvoid)
        {
            return null;
        }

        private ReportPointDataModelKey ReportPointToUse()
        {
            // A reference key that all curves agree on wins over the priority list.
            return BaselineOfSelected() ?? PrioritizedReportPoint();
        }

        private ReportPointDataModelKey PrioritizedReportPoint()
        {
            var reportPoints = AvailableReportPoints().ToList();

            // Names are tried in list order and Select is lazy, so the first name with a matching
            // shared report point wins; for example, shared types "Capture baseline" and "Analyte
            // baseline" yield the Analyte one.
            return ReportPointPrioritizationOrder
                .Select(reportPointName => reportPoints.FirstOrDefault(rp => reportPointName.Equals(rp.ReportPointType)))
                .FirstOrDefault(reportPoint => reportPoint != null);
        }

        public IEnumerable<ReportPointDataModelKey> AvailableReportPoints()
        {
            if (!CurrentCurves().Any()) return Enumerable.Empty<ReportPointDataModelKey>();

            // The seed is the distinct union of all keys; intersecting it with each curve leaves
            // only the keys present in every curve.
            var firstCurve = CurrentCurves().SelectMany(c => c.ReportPoints.Keys).Distinct();
            return CurrentCurves().Aggregate(firstCurve, (current, curve) => curve.ReportPoints.Keys.Intersect(current));
        }

        private static readonly List<string> ReportPointPrioritizationOrder = new List<string> { "Enhancement baseline", "Analyte baseline", "A-B-A baseline", "SCK baseline", "Capture baseline" };

        private ReportPointDataModelKey BaselineOfSelected()
        {
            var reportPointKey = _callback.SelectedReportPoint();

            if (reportPointKey == null) return null;

            // A curve without the selected key contributes null, so a mix of curves with and
            // without it gives two distinct entries and no result.
            var result = CurrentCurves().Select(c =>
            {
                if (c.ReportPoints.HasKey(reportPointKey))
                    return c.ReportPoints.ReferenceReportPointKey(reportPointKey);
                return null;
            }).Distinct().ToList();

            // Exactly one distinct value is needed: references R, R, R give R; R, R, S give null;
            // no curves give null.
            return result.Count == 1 ? result[0] : null;
        }
    }
}
