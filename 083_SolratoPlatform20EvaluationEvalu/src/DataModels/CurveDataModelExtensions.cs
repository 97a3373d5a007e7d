/*
 * Query helpers over curve data models; both return deferred LINQ sequences, so the source is read
 * again on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class CurveDataModelExtensions
    {
        /// <summary>
        /// The curve's report points ordered by time; the sort is stable.
        /// </summary>
        public static IEnumerable<ReportPointDataModel> AllReportPoints(this ICurveDataModel curveDataModel)
        {
            return curveDataModel.ReportPoints
                .OrderBy(r => r.Time);
        }

        /// <summary>
        /// Returns capture-type injection indexes across all curves, each once and in ascending
        /// order; for example, indexes 3, 1, 3 yield 1, 3.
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
