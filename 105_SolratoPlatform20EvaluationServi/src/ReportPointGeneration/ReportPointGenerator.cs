/*
 * Builds report points for a curve from the configured definitions and the run's injections, then
 * fills in their response values. Execute creates every point first and only then hands the sorted
 * list to ReportPointCalculator. Definitions without an injection type are placed once, relative
 * to the curve's X range. The others are placed per analysed sub-injection, or on one named
 * sub-injection of a dual injection, relative to that sub-injection's start, stop or dissociation
 * end. Points whose time falls outside the X range are dropped, and the result is ordered by time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.Evaluation.Services.ReportPointGeneration
{
    public class ReportPointGenerator : IReportPointGenerator
    {
        /// <summary>
        /// Must be assigned before Execute, because CreateReportPoints reads its list without a
        /// null check.
        /// </summary>
        public ReportPointDefinitionsModel ReportPointDefinitions { get; set; }

        /// <summary>
        /// xyValues serves twice: its XStart and XEnd bound the point times, and it supplies the
        /// data for the response calculation.
        /// </summary>
        public List<ReportPointDataModel> Execute(IEnumerable<IInjectionModel> injectionModels, XyValues xyValues)
        {
            var reportPoints = CreateReportPoints(injectionModels, xyValues);
            CalculateResponseValues(xyValues, reportPoints);
            return reportPoints;
        }

        private List<ReportPointDataModel> CreateReportPoints(IEnumerable<IInjectionModel> injectionModels, XyValues xyValues)
        {
            var result = new List<ReportPointDataModel>();
            // Dictionary.Add throws ArgumentException if two definitions or sub-injections produce
            // the same ReportPointDataModelKey.
            var addedReportPoints = new Dictionary<ReportPointDataModelKey, ReportPointDataModel>();

            // This order only affects the visiting sequence; the points are re-sorted by time at
            // the end.
            var injectionModelsByStartTime = injectionModels.OrderBy(d => d.StartTime).ToList();

            foreach (var reportPointDefinition in ReportPointDefinitions.ReportPointDefinitions)
            {
                // Curve-level definitions ignore injections, so each one is tried exactly once.
                if (reportPointDefinition.InjectionType == InjectionDataModelType.None)
                {
                    TryAdd(addedReportPoints, reportPointDefinition, xyValues);
                    continue;
                }

                foreach (IInjectionModel injectionModel in injectionModelsByStartTime)
                {
                    var subInjections = injectionModel.SubInjections(SubInjectionFilter.ForAnalysis).ToList();
                    var subInjectionCount = injectionModel.SubInjectionCount(SubInjectionFilter.ForAnalysis);

                    // A dual definition on a dual injection uses only its named sub-injection. Any
                    // other pairing goes through the loop below, where TryAdd rejects mismatched
                    // injection types.
                    if (injectionModel is IInjectionModelDual && reportPointDefinition.InjectionType == InjectionDataModelType.Dual)
                    {
                        if (reportPointDefinition.NamedSubInjection == NamedSubInjectionType.None)
                        {
                            throw new InvalidOperationException("A report point for a dual injection must added relative to a sub injection.");
                        }

                        // A maps to index 0 and any other name to 1, so NamedSubInjection B picks
                        // subInjections[1].
                        var subInjectionIndex = reportPointDefinition.NamedSubInjection == NamedSubInjectionType.A ? 0 : 1;

                        // Baseline points are placed only on the first sub-injection, so a
                        // baseline definition naming B adds nothing here.
                        if (!reportPointDefinition.Baseline || (reportPointDefinition.Baseline && subInjectionIndex == 0))
                        {
                            TryAdd(addedReportPoints, reportPointDefinition, xyValues, injectionModel,
                                subInjections[subInjectionIndex], subInjectionIndex, subInjectionCount);
                        }
                    }
                    else
                    {
                        // One point per analysed sub-injection: three sub-injections give three
                        // points, but a baseline definition gives one, at index 0.
                        for (var index = 0; index < subInjectionCount; index++)
                        {
                            if (!reportPointDefinition.Baseline || (reportPointDefinition.Baseline && index == 0))
                            {
                                TryAdd(addedReportPoints, reportPointDefinition, xyValues, injectionModel,
                                    subInjections[index], index, subInjectionCount);
                            }
                        }
                    }
                }
            }

            // When times are equal, non-baseline points (key 0) come before baseline points (key
            // 1).
            foreach (var reportPoint in addedReportPoints.Values.OrderBy(reportPoint => reportPoint.Time).ThenBy(reportPoint => reportPoint.IsBaseline ? 1 : 0))
            {
                result.Add(reportPoint);
            }

            return result;
        }

        private static void CalculateResponseValues(XyValues xyValues, List<ReportPointDataModel> reportPointDataModels)
        {
            // Runs only after every point exists, on the time-sorted list.
            ReportPointCalculator.Execute(reportPointDataModels, xyValues);
        }

        private static void TryAdd(IDictionary<ReportPointDataModelKey, ReportPointDataModel> dictionary, ReportPointDefinitionModel reportPointDefinition, XyValues xyValues)
        {
            // Curve-level points carry no injection, and -1 as both the sub-injection index and
            // the count.
            TryAdd(dictionary, reportPointDefinition, xyValues, null, null, -1, -1);
            
        }

        private static void TryAdd(IDictionary<ReportPointDataModelKey, ReportPointDataModel> dictionary, ReportPointDefinitionModel reportPointDefinition, XyValues xyValues, IInjectionModel injectionModel, IInjectWindow subInjection, int subInjectionIndex, int subInjectionCount)
        {
            // The definition's type is mapped by enum name to the injection's type. A mismatch
            // returns before the definition is marked as used.
            if (injectionModel != null && injectionModel.InjectionType != EnumConverter.MapByNameFast<InjectionDataModelType>(reportPointDefinition.InjectionType))
            {
                return;
            }

            // Set before the time check, so a definition counts as used even when its computed
            // time lies outside the curve.
            reportPointDefinition.IsUsed = true;
            var time = CalculateTime(reportPointDefinition, xyValues, subInjection);

            if (time == null)
            {
                //Can't add a report point outside the time scale or a report point not available for a sub injection
                return;
            }

            var reportPoint = new ReportPointDataModel(reportPointDefinition.Name, time.Value,
                                                       reportPointDefinition.Window, injectionModel,
                                                       reportPointDefinition.Baseline, subInjectionIndex,
                                                       subInjectionCount, reportPointDefinition.NamedSubInjection);
            // A duplicate key throws here rather than replacing the earlier point.
            dictionary.Add(reportPoint.ReportPointDataModelKey, reportPoint);
        }

        /// <summary>
        /// Returns null when the anchor time is missing, the position is not handled for this kind
        /// of definition, or the result lies outside [XStart, XEnd].
        /// </summary>
        private static float? CalculateTime(ReportPointDefinitionModel reportPointDefinition, XyValues xyValues, IInjectWindow subInjection)
        {
            float? calculatedTime = null;

            if (reportPointDefinition.InjectionType == InjectionDataModelType.None)
            {
                // Only AfterStart and BeforeEnd apply to curve-level points; every other position
                // leaves the time null. AfterStart counts from zero, not from XStart. For example,
                // RelativeTime 5 gives 5, and BeforeEnd with XEnd 300 gives 295.
                switch (reportPointDefinition.RelativePosition)
                {
                    case RelativePosition.AfterStart:
                        calculatedTime = reportPointDefinition.RelativeTime;
                        break;
                    case RelativePosition.BeforeEnd:
                        calculatedTime = xyValues.XEnd - reportPointDefinition.RelativeTime;
                        break;
                }
            }
            else
            {
                // Injection-based definitions always need a sub-injection to anchor their time.
                if (subInjection == null) throw new ArgumentNullException("subInjection");
                switch (reportPointDefinition.RelativePosition)
                {
                    case RelativePosition.AfterStart:
                        // For example, a start of 120 with RelativeTime 10 gives 130; BeforeStart
                        // would give 110.
                        calculatedTime = (float)subInjection.StartTime + reportPointDefinition.RelativeTime;
                        break;

                    case RelativePosition.BeforeStart:
                        calculatedTime = (float)subInjection.StartTime - reportPointDefinition.RelativeTime;
                        break;

                    case RelativePosition.AfterEnd:
                        // Without a stop time the point gets no time and is skipped.
                        if (subInjection.StopTime.HasValue)
                        {
                            calculatedTime = (float)subInjection.StopTime.Value + reportPointDefinition.RelativeTime;
                        }
                        break;

                    case RelativePosition.BeforeEnd:
                        if (subInjection.StopTime.HasValue)
                        {
                            calculatedTime = (float)subInjection.StopTime.Value - reportPointDefinition.RelativeTime;
                        }
                        break;

                    case RelativePosition.AfterDissociationEnd:
                        // Without a dissociation end time the point gets no time and is skipped.
                        if (subInjection.DissociationEndTime.HasValue)
                        {
                            calculatedTime = (float)subInjection.DissociationEndTime.Value + reportPointDefinition.RelativeTime;
                        }
                        break;

                    case RelativePosition.BeforeDissociationEnd:
                        if (subInjection.DissociationEndTime.HasValue)
                        {
                            calculatedTime = (float)subInjection.DissociationEndTime.Value - reportPointDefinition.RelativeTime;
                        }
                        break;
                }
            }

            // Both bounds are inclusive. With XStart 0 and XEnd 300, times -5 and 301 are dropped,
            // while 0 and 300 are kept.
            if (calculatedTime != null &&
                (calculatedTime < xyValues.XStart || calculatedTime > xyValues.XEnd))
            {
                // guard the calculated value is within the limit
                calculatedTime = null;
            }

            return calculatedTime;
        }
    }
}
