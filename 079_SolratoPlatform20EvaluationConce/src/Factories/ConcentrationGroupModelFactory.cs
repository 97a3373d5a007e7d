/*
 * Builds concentration group models in two directions. Create derives a new group from curve
 * models: it extracts calibration points, fits calibration curves and trends, extracts
 * normalization, sample and control-sample points, and writes them into a fresh
 * ConcentrationGroupEntity that it appends to the caller's collection. Open rebuilds models from
 * stored entities, resolving each stored point's curve key through an IConcentrationCurveFinder.
 * During Open, calibration curves and sample and control points are rebuilt first, because trends
 * and trend curves then look up their points by key in dictionaries made from them.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
    public static class ConcentrationGroupModelFactory
    {
        public static ConcentrationGroupModel Create(string groupKey, ConcentrationGroupingMode groupingMode, IReadOnlyCollection<ICurveModel> curves, ReportPointDataModelKey reportPointKey, InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndexAndSubInjectionModel, CalibrationExpressionType calibrationExpressionType, MeasuredValueType measuredValueType, CalibrationCurveType calibrationCurveType, ICollection<ConcentrationGroupEntity> concentrationGroupEntities, CalibrationCurveNumber number)
        {
            // Extracted with concentrationRequired false, so points without an expected
            // concentration are kept; the whole set goes to CalibrationCurveFactory, while the
            // trend factory only receives the subset that has concentrations.
            var calibrationPoints = CreatePoint(curves, reportPointKey, injectionTypeAndIndexAndSubInjectionModel, ConcentrationPointType.Calibration, measuredValueType, false);
            // Only for parallel grouping with average curves, both the points and the curves are
            // narrowed to flow channels whose calibration points share a single Solution. Every
            // later extraction (normalization, sample, control sample) then uses the narrowed
            // curves. Example: channel 1 with solutions A, A is kept; channel 2 with A, B is
            // dropped along with all its curves.
            if (groupingMode == ConcentrationGroupingMode.Parallel && calibrationCurveType == CalibrationCurveType.Average)
            {
                var flowChannelsWithUniqueSolution = new HashSet<short>(GetFlowChannelsWithUniqueSolution(calibrationPoints));
                calibrationPoints = GetPointsInFlowChannels(calibrationPoints, flowChannelsWithUniqueSolution);
                curves = GetCurvesInFlowChannels(curves, flowChannelsWithUniqueSolution);
            }
            // If no calibration point carries an expected concentration, the method returns null
            // before touching concentrationGroupEntities, so callers must handle a null group.
            var calibrationPointsWithCnc = calibrationPoints.Where(p => p.ExpectedConcentration.HasValue).ToList();
            if (!calibrationPointsWithCnc.Any())
                return null;

            var calibrationCurveModels = CalibrationCurveFactory.Create(calibrationPoints, groupingMode, calibrationExpressionType,
                                                                        calibrationCurveType, number);

            // Trends are only computed for the Trends curve type, and only from points with an
            // expected concentration; other types get an empty list.
            var calibrationTrendModels = calibrationCurveType == CalibrationCurveType.Trends
                ? CalibrationTrendFactory.Create(calibrationPointsWithCnc)
                : new List<CalibrationTrendModel>();

            // Channel normalization points are extracted only in parallel mode; otherwise the
            // normalization factory receives an empty array.
            var sampleAndControlSampleCurves = groupingMode == ConcentrationGroupingMode.Parallel
                ? CreatePoint(curves, reportPointKey, injectionTypeAndIndexAndSubInjectionModel, ConcentrationPointType.ChannelNormalization,
                              measuredValueType, false)
                : new PointModel[0];
            var normalizationModels = ChannelNormalizationFactory.Create(sampleAndControlSampleCurves);

            // Each model writes itself into this new entity's collections through AddTo, so the
            // entity mirrors the models that the returned ConcentrationGroupModel holds.
            var groupEntity = ConcentrationGroupModel.CreateDefaultEntity(groupKey);
            // A newly created group starts with no trend curve models; the collection only wraps
            // the entity's CalibrationTrendCurves list.
            var calibrationTrendCurveCollectionModel = CreateCalibrationTrendCurves(groupEntity);

            foreach (var model in calibrationCurveModels)
                model.AddTo(groupEntity.CalibrationCurves);
            foreach (var model in calibrationTrendModels)
                model.AddTo(groupEntity.CalibrationTrends);
            foreach (var model in normalizationModels)
                model.AddTo(groupEntity.ChannelNormalizations);

            var sampleCurves = CreatePoint(curves, reportPointKey, injectionTypeAndIndexAndSubInjectionModel, ConcentrationPointType.Sample, measuredValueType, false);
            foreach (var model in sampleCurves)
                model.AddTo(groupEntity.SamplePoints);

            var controlSampleCurves = CreatePoint(curves, reportPointKey, injectionTypeAndIndexAndSubInjectionModel, ConcentrationPointType.ControlSample,
                                                  measuredValueType, false);
            foreach (var model in controlSampleCurves)
                model.AddTo(groupEntity.ControlSamplePoints);

            // The entity is appended only here, after all its collections are filled, so the null
            // return above leaves the caller's collection unchanged.
            concentrationGroupEntities.Add(groupEntity);
            return new ConcentrationGroupModel(groupKey, calibrationCurveModels, calibrationTrendModels,
                                               calibrationTrendCurveCollectionModel, sampleCurves, controlSampleCurves, normalizationModels);
        }

        private static CalibrationTrendCurveCollectionModel CreateCalibrationTrendCurves(ConcentrationGroupEntity concentrationGroupEntity)
        {
            return new CalibrationTrendCurveCollectionModel(concentrationGroupEntity.CalibrationTrendCurves,
                                                            new List<CalibrationTrendCurveModel>());
        }

        /// <summary>
        /// Groups points by flow channel and keeps the channels where Distinct finds exactly one
        /// Solution value. The query is lazy and is evaluated once when Create copies it into a
        /// HashSet.
        /// </summary>
        private static IEnumerable<short> GetFlowChannelsWithUniqueSolution(IEnumerable<PointModel> calibrationPoints)
        {
            return calibrationPoints.GroupBy(p => p.FlowChannel)
                                    .Where(g => g.Select(p => p.Solution).Distinct().Count() == 1)
                                    .Select(g => g.Key);
        }

        private static IReadOnlyCollection<PointModel> GetPointsInFlowChannels(IEnumerable<PointModel> points, ICollection<short> flowChannels)
        {
            return points.Where(p => flowChannels.Contains(p.FlowChannel)).ToList();
        }

        private static IReadOnlyCollection<ICurveModel> GetCurvesInFlowChannels(IEnumerable<ICurveModel> curves, ICollection<short> flowChannels)
        {
            // Filters on the flow channel of each curve's CurveOrigin, matching the way points are
            // filtered by their own FlowChannel.
            return curves.Where(c => flowChannels.Contains(c.CurveOrigin.FlowChannel)).ToList();
        }

        /// <summary>
        /// Forwards to PointFactory; every call in this file passes false for
        /// concentrationRequired.
        /// </summary>
        private static IReadOnlyCollection<PointModel> CreatePoint(IEnumerable<ICurveModel> curves, ReportPointDataModelKey reportPointKey, 
                                                                   InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndexAndSubInjection,
                                                                   ConcentrationPointType pointType, MeasuredValueType measuredValueType,
                                                                   bool concentrationRequired)
        {
            return PointFactory.Create(curves, reportPointKey, injectionTypeAndIndexAndSubInjection, pointType, measuredValueType,
                                       concentrationRequired);
        }

        public static IReadOnlyCollection<ConcentrationGroupModel> Open(IEnumerable<ConcentrationGroupEntity> concentrationGroupEntities, InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndex, IConcentrationCurveFinder curveFinder)
        {
            // Produces one group model per stored entity, in the same order, and ToList evaluates
            // all of them immediately.
            return concentrationGroupEntities.Select(e => CreateGroup(e, injectionTypeAndIndex, curveFinder)).ToList();
        }

        private static ConcentrationGroupModel CreateGroup(ConcentrationGroupEntity concentrationGroupEntity, InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndex  , IConcentrationCurveFinder curveFinder)
        {
            // Calibration curves must be rebuilt before trends, because calibrationPointMap is
            // built from their included and excluded points.
            var curveModels = concentrationGroupEntity.CalibrationCurves.Select(e => CreateCalibrationCurve(e, injectionTypeAndIndex, curveFinder)).ToList();
            var controlSamplePointModels = concentrationGroupEntity.ControlSamplePoints.Select(e =>CreatePoint(e, injectionTypeAndIndex, curveFinder)).ToList();
            var samplePointModels = concentrationGroupEntity.SamplePoints.Select(e =>CreatePoint(e, injectionTypeAndIndex, curveFinder)).ToList();
            var normalizationCurveModels = concentrationGroupEntity.ChannelNormalizations.Select(e =>CreateChannelNormalization(e, injectionTypeAndIndex, curveFinder)).ToList();
            // ToDictionary throws if the same CurveKey appears twice across all calibration curves
            // of the group. Lookups later build new StringKey instances, so they find entries only
            // when key equality compares the key text.
            var calibrationPointMap = curveModels.SelectMany(c => c.IncludedAndExcludedCalibrationPoints).ToDictionary(p=>p.CurveKey, p=>p);
            var calibrationTrendModels = concentrationGroupEntity.CalibrationTrends.Select(e => CreateCalibrationTrends(e, calibrationPointMap)).ToList();
            // Sample and control-sample points share one map, so a curve key used by both kinds
            // throws here.
            var pointMap = samplePointModels.Concat(controlSamplePointModels).ToDictionary(p=>p.CurveKey, p=>p);
            var calibrationTrendCurves = CreateCalibrationTrendCurveCollection(concentrationGroupEntity.CalibrationTrendCurves, pointMap );

            return new ConcentrationGroupModel(concentrationGroupEntity.GroupKey, curveModels, calibrationTrendModels,
                                               calibrationTrendCurves, samplePointModels,
                                               controlSamplePointModels, normalizationCurveModels);
        }

        private static CalibrationTrendCurveCollectionModel CreateCalibrationTrendCurveCollection(List<CalibrationTrendCurveEntity> calibrationTrendCurves, IReadOnlyDictionary<IKey, PointModel> sampleControlSamplePointMap)
        {
            // The trend curve models are passed as a deferred Select query, not a materialized
            // list.
            return new CalibrationTrendCurveCollectionModel(calibrationTrendCurves, calibrationTrendCurves.Select(e=>CreateCalibrationTrendCurve(e, sampleControlSamplePointMap)));
        }

        private static CalibrationTrendCurveModel CreateCalibrationTrendCurve(CalibrationTrendCurveEntity calibrationTrendCurveEntity, IReadOnlyDictionary<IKey, PointModel> sampleControlSamplePointMap)
        {
            // Each trend curve is tied to the sample or control-sample point with the same curve
            // key; the indexer throws KeyNotFoundException if no such point was restored.
            return new CalibrationTrendCurveModel(calibrationTrendCurveEntity, calibrationTrendCurveEntity.TrendPoints.Select(t=>new TrendPointModel(t)).ToList(), sampleControlSamplePointMap[new StringKey(calibrationTrendCurveEntity.CurveKey)]);
        }

        private static CalibrationTrendModel CreateCalibrationTrends(CalibrationTrendEntity calibrationTrendEntity,IReadOnlyDictionary<IKey, PointModel> calibrationPointMap)
        {
            // Trend points are resolved in the order of the entity's CurveKeys, and a key missing
            // from the calibration points throws KeyNotFoundException.
            var pointModels = calibrationTrendEntity.CurveKeys.Select(k=>calibrationPointMap[new StringKey(k)]).ToList();
            return new CalibrationTrendModel(calibrationTrendEntity, pointModels);
        }

        private static CalibrationCurveModel CreateCalibrationCurve(CalibrationCurveEntity calibrationCurveEntity, InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndex, IConcentrationCurveFinder curveFinder)
        {
            // Points with and without an expected concentration are restored into separate lists,
            // matching the two collections stored on the entity.
            var calibrationPointCurves = calibrationCurveEntity.CalibrationPoints.Select(e=>CreatePoint(e, injectionTypeAndIndex, curveFinder)).ToList();
            var calibrationWithoutExpectedConcentrationCurves = calibrationCurveEntity.
               CalibrationWithoutExpectedConcentrationPoints.Select(e=>CreatePoint(e, injectionTypeAndIndex, curveFinder)).ToList();

            return new CalibrationCurveModel(calibrationCurveEntity,
                                             calibrationPointCurves,
                                             calibrationWithoutExpectedConcentrationCurves);
        }

        private static PointModel CreatePoint(PointEntity pointEntity, InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndexAndSubInjection, IConcentrationCurveFinder curveFinder)
        {
            // The injection is looked up on the curve without its named sub-injection, and the
            // named sub-injection is handed to PointModel separately.
            InjectionTypeAndIndexModel injectionTypeAndIndex = injectionTypeAndIndexAndSubInjection.ToTypeAndIndexIgnoreNamedSubInjection();
            NamedSubInjectionType namedSubInjectionType = injectionTypeAndIndexAndSubInjection.NamedSubInjection;
            // The finder's result is used without a null check, so every stored curve key must
            // resolve to a curve.
            var curveModel = curveFinder.CurveFor(new StringKey(pointEntity.CurveKey));
            IInjectionModel injectionModel = curveModel.Injections.GetInjectionModel(injectionTypeAndIndex);
            return new PointModel(pointEntity, injectionModel, namedSubInjectionType, curveModel);
        }

        private static ChannelNormalizationModel CreateChannelNormalization(ChannelNormalizationEntity channelNormalizationEntity, InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndex, IConcentrationCurveFinder curveFinder)
        {
            // Normalization points are restored through the same curve-finder lookup as
            // calibration, sample and control-sample points.
            var curveModels = channelNormalizationEntity.ChannelNormalizationPoints.Select(e=>CreatePoint(e, injectionTypeAndIndex, curveFinder)).ToList();
            return new ChannelNormalizationModel(channelNormalizationEntity, curveModels);
        }
    }

}
