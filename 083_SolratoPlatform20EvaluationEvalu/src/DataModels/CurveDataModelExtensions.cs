using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class CurveDataModelExtensions
    {
        /// <summary>
        /// Merges run and generated report points into one sequence ordered by time. The sort is
        /// stable, so points with equal times keep run points first.
        /// </summary>
        public static IEnumerable<ReportPointDataModel> AllReportPoints(this ICurveDataModel curveDataModel)
        {
            return curveDataModel.RunReportPoints
                .Concat(curveDataModel.GeneratedReportPoints)
                .OrderBy(r => r.Time);
        }

        /// <summary>
        /// Capture injection indexes across all curves, returned once each in ascending order.
        /// </summary>
        public static IEnumerable<int> DistinctCaptureIndexes(this IEnumerable<ICurveDataModel> curveDataModels)
        {
            return curveDataModels.SelectMany(c => c.InjectionModels)
                .Where(i => i.InjectionType == InjectionDataModelType.Capture)
                .Select(i => i.InjectionTypeAndIndexModel.Index)
                .Distinct()
                .OrderBy(i => i);
        }
    }
}
