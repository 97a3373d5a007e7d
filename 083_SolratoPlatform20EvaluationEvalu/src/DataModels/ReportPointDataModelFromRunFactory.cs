/*
 * Copies stored report points into curve models, marking each one as coming from the run. For
 * every curve, the points are converted, sorted by time and appended. The injection relations
 * supply each point's injection model and sub-injection position, with zero and Unknown defaults
 * when no link exists.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal static class ReportPointDataModelFromRunFactory
    {
        public static void AddReportPointDataModelsFromRun(
          IList<Curve> curveEntities,
          IList<ICurveDataModel> curveDataModels,
          IInjectDataRelations injectDataRelations)
        {
            // Pairs entities and models by index, so curveDataModels must be at least as long and
            // in the same order as curveEntities.
            for (var i = 0; i < curveEntities.Count; ++i)
            {
                AddForCurve(curveEntities[i].ReportPoints, curveDataModels[i].RunReportPoints, injectDataRelations);
            }
        }

        public static void AddForCurve(
          ICollection<ReportPoint> reportPointEntities,
          ICollection<ReportPointDataModel> reportPointCollection,
          IInjectDataRelations injectDataRelations)
        {
            // Sorts by time, then by window start. For time 100 with windows 10 and 4, the starts
            // are 95 and 98, so the wider window comes first.
            var reportPoints = reportPointEntities
              .Select(r => CreateReportPointDataModel(r, injectDataRelations))
              .OrderBy(r => r.Time)
              .ThenBy(r => r.Time - r.Window / 2d)
              .ToList();
            foreach (var reportPoint in reportPoints)
            {
                reportPointCollection.Add(reportPoint);
            }
        }

        private static ReportPointDataModel CreateReportPointDataModel(ReportPoint reportPointEntity, IInjectDataRelations injectDataRelations)
        {
            // Returns nulls when the point has no InjectData or no registered link.
            var (injectionModel, subIndexModel) = injectDataRelations.GetModels(reportPointEntity.InjectData);
            // Without a sub-index model, the sub-injection index and count become 0 and the named
            // sub-injection becomes Unknown.
            return new ReportPointDataModel(reportPointEntity.Name, reportPointEntity.Time, reportPointEntity.Window, injectionModel,
              reportPointEntity.BaseLine, subIndexModel?.SubInjectionIndex ?? 0, subIndexModel?.SubInjectionCount ?? 0, subIndexModel?.ToNamedSubInjection() ?? NamedSubInjectionType.Unknown)
            {
                AbsoluteResponse = reportPointEntity.AbsoluteResponse,
                RelativeResponse = reportPointEntity.RelativeResponse,
                Slope = reportPointEntity.Slope,
                StandardDeviation = reportPointEntity.SD,
                LinearRegressionStandardDeviation = reportPointEntity.Lrsd,
                IsFromRun = true,
            };
        }
    }
}
