/*
 * Turns curves into concentration points for one report point and one injection. The public Create
 * maps each curve through the private Create and filters out the null results. A curve qualifies
 * only if it has the requested injection and that injection classifies it as the requested point
 * type. Its report point must also exist and carry a value for the chosen measured type. When
 * required, the injection must also have a unique concentration.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
    public static class PointFactory
    {
        /// <summary>
        /// ToList materializes the result eagerly. An empty input, or one where every curve is
        /// rejected, gives an empty collection rather than null.
        /// </summary>
        public static IReadOnlyCollection<PointModel> Create(
            IEnumerable<ICurveModel> curves,
            ReportPointDataModelKey reportPointKey,
            InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndexAndSubInjection,
            ConcentrationPointType pointType,
            MeasuredValueType measuredValueType,
            bool concentrationRequired)
        {
            return
                curves.Select(c =>
                    Create(c, reportPointKey, injectionTypeAndIndexAndSubInjection, pointType, measuredValueType, concentrationRequired))
                    .Where(p => p != null)
                    .ToList();
        }

        private static PointModel Create(ICurveModel curve,
            ReportPointDataModelKey reportPointKey,
            InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndexAndSubInjection,
            ConcentrationPointType pointType,
            MeasuredValueType measuredValueType,
            bool concentrationRequired)
        {
            // The injection lookup uses type and index only. The named sub-injection is kept apart
            // and matters only for the point-type check.
            var injectionTypeAndIndex = injectionTypeAndIndexAndSubInjection.ToTypeAndIndexIgnoreNamedSubInjection();
            var namedSubInjectionType = injectionTypeAndIndexAndSubInjection.NamedSubInjection;
            // The checks run in this order, and the first one that fails returns null and skips
            // the rest.
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                return null;
            }

            var injectionModel = curve.Injections.GetInjectionModel(injectionTypeAndIndex);
            if (
                ConcentrationPointTypeHelpers.GetConcentrationPointType(curve, injectionModel, namedSubInjectionType) !=
                pointType)
            {
                return null;
            }

            var reportPoint = curve.ReportPoints.GetReportPoint(reportPointKey);
            if (reportPoint == null)
            {
                return null;
            }

            // Any measured value type other than RelativeResponse reads Slope.
            var reportPointValue = measuredValueType == MeasuredValueType.RelativeResponse
                ? reportPoint.RelativeResponse
                : reportPoint.Slope;

            if (!reportPointValue.HasValue)
            {
                return null;
            }

            var concentration = injectionModel.UniqueConcentration;
            // When concentration is not required, a missing unique concentration is allowed and
            // the point carries a null concentration.
            if (concentrationRequired && !concentration.HasValue)
            {
                return null;
            }

            var resultsEntity =
                PointResultsModel.CreateDefaultEntity(reportPointValue.Value, concentration);
            // The default marker state holds the same concentration but no measured value.
            var defaultMarkerStateEntity =
                PointResultsModel.CreateDefaultEntity(null, concentration);

            return new PointModel(PointModel.CreateDefaultEntity(curve.CurveKey, resultsEntity, defaultMarkerStateEntity),
                injectionModel, namedSubInjectionType, curve);
        }
    }
}
