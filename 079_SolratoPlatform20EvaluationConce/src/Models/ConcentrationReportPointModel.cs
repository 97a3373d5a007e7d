namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    /// <summary>
    /// Contains methods helping to select one of the available <see cref="ReportPointDataModelKey"/>.
    /// </summary>
    public static class ConcentrationReportPointModel
    {
        // as long as this list is in RU units, we can still compare the elements in this list to each other.
        // this is a list of report point names sorted by information content about the calibration curves
        // selectedVariableInjectionType may disqualify entire ReportPointCategories (that have to be tagged as SA, SP, DR or VC).
        internal static readonly IList<string> ReportPointPrioOrder =
            new List<string> {
                "Enhancement level",
                "Analyte stability early", "Analyte stability late", "Analyte binding late", "Analyte binding early",
                "General stability early", "General stability late", "General binding late", "General binding early",
                "Capture level",
                "A-B-A stability early", "A-B-A stability late", "A-B-A binding late", "A-B-A binding early",
                "Dual stability early", "Dual stability late",
                "Dual A binding late", "Dual A binding early", "Dual B binding late", "Dual B binding early",
                "SCK stability early", "SCK stability late", "SCK binding late", "SCK binding early"
            };

        /// <summary>
        /// A list of all injection types of an injection that will have a variable concentration
        /// that is part of the value that is evaluated through a whole series of measurements.
        /// </summary>
        public static readonly IReadOnlyList<InjectionDataModelType> InjectsWithVariableConcentration =
            new List<InjectionDataModelType> { InjectionDataModelType.Analyte, InjectionDataModelType.Dual }.AsReadOnly();

        /// <summary>
        /// Verifies if the <paramref name="previous"/> Report Point is contained in the calibration curves and eventually returns this.
        /// If it is not contained, looks for a better option (first in the prio list and then among the remaining ones), if nothing can be found, the first option will be taken.
        /// </summary>
        /// <param name="filteredCurves">Curve list from which the report point is to be chosen.</param>
        /// <param name="previous">Previously chosen report point.</param>
        /// <param name="selectedVariableInjectionType">Injection type of the variable part (SA, SP, DR or VC).</param>
        public static ReportPointDataModelKey FindPreferred(
            IEnumerable<ICurveModel> filteredCurves,
            ReportPointDataModelKey previous,
            InjectionDataModelType selectedVariableInjectionType)
        {
            // Materialized once so the curve sequence is not enumerated again by each of the later
            // passes.
            return FindPreferred(filteredCurves.ToList(), previous, selectedVariableInjectionType);
        }

        internal static ReportPointDataModelKey FindPreferred(
            List<ICurveModel> curves,
            ReportPointDataModelKey previous,
            InjectionDataModelType selectedVariableInjectionType)
        {
            // Candidates come only from included calibration curves, so a previous choice that
            // survives here is still usable and is kept rather than replaced by the priority
            // order.
            var listOfPotentialReportPoints = CalibrationCurveReportPoints(curves).ToList();

            if (listOfPotentialReportPoints.Contains(previous))
            {
                return previous;
            }

            // If no priority choice exists, the first candidate in enumeration order is taken;
            // with no candidates at all the result is null.
            return FindPreferredReportPoint(curves, selectedVariableInjectionType) ??
                   listOfPotentialReportPoints.FirstOrDefault();
        }

        /// <summary>
        /// Gets all ReportPoints used in the curves that are used in the calibration without exception.
        /// </summary>
        public static IEnumerable<ReportPointDataModelKey> CalibrationCurveReportPoints(
            CurveFilterModel curveFilterModel)
        {
            return CalibrationCurveReportPoints(curveFilterModel.FilteredCurves);
        }

        internal static IEnumerable<ReportPointDataModelKey> CalibrationCurveReportPoints(
            IEnumerable<ICurveModel> curves)
        {
            // Distinct relies on the key's equality, so two curves sharing a report point
            // contribute it only once.
            return curves
                .Where(IsCalibration)
                .Where(IgnoreExcluded)
                .SelectMany(ReportPointsToConsider)
                .Distinct();
        }

        /// <summary>
        /// Finds the report point that is contained in all curves used in the calibration based on the prio list, if no such Report Point can be found, null is returned.
        /// </summary>
        internal static ReportPointDataModelKey FindPreferredReportPoint(
            IEnumerable<ICurveModel> curves,
            InjectionDataModelType selectedVariableInjectionType)
        {
            // Excluded curves are dropped before every subset, so each subset below only narrows
            // the included ones.
            var filteredCurves = curves.Where(IgnoreExcluded).ToList();

            // Subsets run from widest to narrowest; the first subset whose curves share a ranked
            // report point wins, which prefers a point valid for as many curves as possible.
            return CurveSubSetsInSearchOrder(filteredCurves)
                .Select(c => FindPrioritzedReportPointAvailableInAllCurves(c, selectedVariableInjectionType))
                .FirstOrDefault(key => key != null) ??
                FallbackReportPoint(filteredCurves);
        }

        /// <summary>
        /// This ranking uses the unfiltered priority list, not the injection type, so it can return
        /// a point of another category.
        /// </summary>
        private static ReportPointDataModelKey FallbackReportPoint(IEnumerable<ICurveModel> curveList)
        {
            // this rarely happens. E. g. if the fit type is changed so much that none of the report points
            // used in the Calibration could be used. sorry, we cannot help you.
            return CalibrationCurveReportPoints(curveList).OrderBy(SortInPrioOrder).FirstOrDefault();
        }

        /// <summary>
        /// Lazy sequences: later subsets are only built if earlier ones yielded null.
        /// </summary>
        private static IEnumerable<IEnumerable<ICurveModel>> CurveSubSetsInSearchOrder(IReadOnlyCollection<ICurveModel> curveList)
        {
            yield return curveList;
            yield return curveList.Where(IgnoreNormalization);
            yield return curveList.Where(IgnoreNormalization).Where(IgnoreControls);
            // Only this last subset keeps controls and normalization curves out together with
            // everything but calibration.
            yield return curveList.Where(IsCalibration);
        }

        // whenever this is called, be sure that same report points are not used in different curves for different evaluation properties
        private static ReportPointDataModelKey FindPrioritzedReportPointAvailableInAllCurves(IEnumerable<ICurveModel> curves, InjectionDataModelType selectedVariableInjectionType)
        {
            var curveList = curves.ToList();
            // Aggregate without a seed throws on an empty sequence, so an empty subset must return
            // null here.
            if (!curveList.Any())
            {
                return null;
            }

            // Only points present in every curve of the subset survive the intersection; an empty
            // intersection gives null and the search moves to the next subset.
            return
                curveList.Select(ReportPointsToConsider)
                    .Aggregate((previousList, nextList) => previousList.Intersect(nextList))
                    .ToList()
                    .OrderBy(r => SortInPrioOrder(r, selectedVariableInjectionType))
                    .FirstOrDefault();
        }

        private static int SortInPrioOrder(ReportPointDataModelKey reportPointDataModelKey)
        {
            var result = ReportPointPrioOrder.IndexOf(reportPointDataModelKey.ReportPointType);

            // Unknown names sort after every listed one, e.g. with 24 listed names an unlisted
            // point gets 24.
            return result < 0
                ? ReportPointPrioOrder.Count
                : result;
        }

        private static int SortInPrioOrder(ReportPointDataModelKey reportPointDataModelKey,
            InjectionDataModelType injectionDataModelType)
        {
            // Only names of the selected injection type are ranked, so their indexes start at 0
            // within that category; all other names get the count of the full list and sort last.
            var filteredPrioOrder =
                ReportPointPrioOrder.Where(
                    rp => ReportPointTypes.GetInjectionType(rp) == injectionDataModelType).Select(rp => rp).ToList();

            var result = filteredPrioOrder.IndexOf(reportPointDataModelKey.ReportPointType);

            return result < 0
                ? ReportPointPrioOrder.Count
                : result;
        }

        private static IEnumerable<ReportPointDataModelKey> ReportPointsToConsider(ICurveModel c)
        {
            // Baseline points and points without a variable-concentration injection can't carry a
            // calibration response, so they are never candidates.
            return c.ReportPoints.Keys
                .Where(k => k.HasInjection)
                .Where(k => InjectsWithVariableConcentration.Contains(k.InjectionTypeAndIndexModel.InjectionType))
                .Where(k => !c.ReportPoints.IsBaseline(k));
        }

        private static bool IsCalibration(ICurveModel c)
        {
            return c.CurveOrigin.AnalysisStepPurpose == CycleDataModel.StepPurposeDataModelType.Calibration;
        }

        private static bool IgnoreExcluded(ICurveModel c)
        {
            return c.Markers.Included;
        }

        private static bool IgnoreNormalization(ICurveModel c)
        {
            return c.CurveOrigin.AnalysisStepPurpose != CycleDataModel.StepPurposeDataModelType.ChannelNormalization;
        }

        private static bool IgnoreControls(ICurveModel curve)
        {
            // A curve counts as a sample curve only if every report point belongs to a sample
            // injection; a single control point removes it.
            return curve.ReportPoints.Keys.All(rp => IsSampleInject(curve.Injections.GetInjectionModel(rp.InjectionTypeAndIndexModel), rp.NamedSubInjection));
        }

        private static bool IsSampleInject(IInjectionModel injectionModel, NamedSubInjectionType namedSubInjection)
        {
            switch (injectionModel)
            {
                case IInjectionModelAba iInjectionAba:
                    return iInjectionAba.IsSampleInject;
                case IInjectionModelCommon iInjectionCommon:
                    return iInjectionCommon.IsSampleInject;
                case IInjectionModelDual iInjectionDual:
                    // Dual injections hold per-sub-injection data, so the named sub-injection
                    // decides the control type.
                    return iInjectionDual.SubInjectionData(namedSubInjection).ControlType == ControlDataModelType.None;
                default:
                    // Any other injection model aborts the whole search rather than being silently
                    // treated as a sample or a control.
                    throw new ArgumentException("Injection type not supported.", nameof(injectionModel));
            }
        }
    }
}
