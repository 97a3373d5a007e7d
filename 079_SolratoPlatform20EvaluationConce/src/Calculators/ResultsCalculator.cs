/*
 * Computes concentration results for groups of calibration, channel normalization, sample and
 * control sample points, and writes them back into the point models. The constructor maps each
 * point's curve key to the point, its group and its role. Calculate reprocesses every mapped
 * point, while Recalculate reprocesses only the points whose keys are passed in. The chosen points
 * are split by group, and each group runs in parallel. A calibration or normalization change
 * refits the group's curves and trends and recomputes every sample and control sample; other
 * changes recompute only the changed points, then refresh the group's aggregates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class ResultsCalculator
    {
        private readonly IChannelNormalizationCalculator _channelNormalizationCalculator;
        private readonly ICalibrationCurveCalculatorFactory _calibrationCurveCalculatorFactory;
        private readonly IReadOnlyCollection<ConcentrationGroupModel> _concentrationGroups;
        /// <summary>
        /// Filled once in the constructor and never rebuilt, so points added to a group later are
        /// not found by Recalculate.
        /// </summary>
        private IDictionary<IKey, PointGroupPair> _pointGroupMap = null!;

        public ResultsCalculator(
            IChannelNormalizationCalculator channelNormalizationCalculator,
            ICalibrationCurveCalculatorFactory calibrationCurveCalculatorFactory,
            IReadOnlyCollection<ConcentrationGroupModel> concentrationGroups)
        {
            _channelNormalizationCalculator = channelNormalizationCalculator;
            _calibrationCurveCalculatorFactory = calibrationCurveCalculatorFactory;
            _concentrationGroups = concentrationGroups;
            InitializePointGroupMap();
        }

        public void Calculate()
        {
            RecalculatePointGroups(_pointGroupMap.Values);
        }

        /// <summary>
        /// Keys missing from the map are skipped without error, and an empty collection does no
        /// work.
        /// </summary>
        public void Recalculate(IReadOnlyCollection<IKey> curveKeys)
        {
            var pointGroups = GetPointGroupPairs(curveKeys);
            RecalculatePointGroups(pointGroups);
        }

        /// <summary>
        /// Lazy: the lookups run only when RecalculatePointGroups enumerates the result inside
        /// GroupBy.
        /// </summary>
        private IEnumerable<PointGroupPair> GetPointGroupPairs(IEnumerable<IKey> curveKeys)
        {
            foreach (var curveKey in curveKeys)
            {
                if (_pointGroupMap.TryGetValue(curveKey, out var pointGroupPair))
                {
                    yield return pointGroupPair;
                }
            }
        }

        private void RecalculatePointGroups(IEnumerable<PointGroupPair> pointGroups)
        {
            // Groups run concurrently, so the shared normalization calculator and curve calculator
            // factory are called from several threads at once; ForEach returns only after every
            // group has finished.
            Parallel.ForEach(pointGroups.GroupBy(p => p.Group), g =>
            {
                // Each role is copied to an array so that the Any checks below do not re-run the
                // filter.
                RecalculateGroup(
                    g.Key,
                    PointsOfType(g, ConcentrationPointType.Calibration),
                    PointsOfType(g, ConcentrationPointType.ChannelNormalization),
                    PointsOfType(g, ConcentrationPointType.Sample),
                    PointsOfType(g, ConcentrationPointType.ControlSample));
            });
        }

        /// <summary>
        /// A calibration or normalization change takes precedence because it alters the curves
        /// every sample depends on. For example, changed keys holding one sample and one control
        /// sample take the second branch and recompute both, while a control sample alone takes the
        /// third.
        /// </summary>
        private void RecalculateGroup(
            ConcentrationGroupModel group,
            IEnumerable<PointModel> changedCalibrationPoints,
            IEnumerable<PointModel> changedChannelNormalizationPoints,
            PointModel[] changedSamplePoints,
            PointModel[] changedControlSamplePoints)
        {
            var aggregateCalculator = new AggregateCalculator(group.CalibrationCurves);

            if (changedCalibrationPoints.Any() || changedChannelNormalizationPoints.Any())
            {
                // Normalization and fitting must come first, because CalculatePoints estimates
                // concentrations from the refitted curves.
                CalculateCalibrations(group);
                foreach (var calibrationCurve in group.CalibrationCurves)
                {
                    aggregateCalculator.Calculate(calibrationCurve.IncludedAndExcludedCalibrationPoints);
                }

                // Every sample and control sample is recomputed here, not just changed ones, since
                // the curves they depend on have been refitted.
                CalculatePoints(group, group.IncludedAndExcludedSamplePoints);
                aggregateCalculator.Calculate(group.IncludedAndExcludedSamplePoints);

                CalculatePoints(group, group.IncludedAndExcludedControlSamplePoints);
                aggregateCalculator.Calculate(group.IncludedAndExcludedControlSamplePoints);
            }
            else if (changedSamplePoints.Any())
            {
                CalculatePoints(group, changedSamplePoints);
                // Only the changed samples are recomputed, but the aggregate runs over all of the
                // group's samples because unchanged points still count toward it.
                aggregateCalculator.Calculate(group.IncludedAndExcludedSamplePoints);

                if (changedControlSamplePoints.Any())
                {
                    CalculatePoints(group, changedControlSamplePoints);
                    aggregateCalculator.Calculate(group.IncludedAndExcludedControlSamplePoints);
                }
            }
            else if (changedControlSamplePoints.Any())
            {
                CalculatePoints(group, changedControlSamplePoints);
                aggregateCalculator.Calculate(group.IncludedAndExcludedControlSamplePoints);
            }
        }

        /// <summary>
        /// Trend curves are cleared first; trends are fitted only after every calibration curve has
        /// been normalized, fitted and evaluated in the loop.
        /// </summary>
        private void CalculateCalibrations(ConcentrationGroupModel group)
        {
            group.CalibrationTrendCurves.Clear();

            foreach (var calibrationCurve in group.CalibrationCurves)
            {
                CalculateCalibrationCurveChannelNormalizationFitAndResults(calibrationCurve, group.ChannelNormalizations);
            }

            foreach (var calibrationTrend in group.CalibrationTrends)
            {
                calibrationTrend.Fit();
            }
        }

        private void CalculatePoints(ConcentrationGroupModel group, IEnumerable<PointModel> points)
        {
            foreach (var point in points)
            {
                // A fresh curve calculator is built for each point from the group's current
                // curves, trends and trend curves.
                var calibrationCurveCalculator = _calibrationCurveCalculatorFactory.Create(group.CalibrationCurves, group.CalibrationTrends, group.CalibrationTrendCurves);

                CalculateSampleChannelNormalizationAndResults(calibrationCurveCalculator, group.ChannelNormalizations, point);
            }
        }

        private static PointModel[] PointsOfType(IEnumerable<PointGroupPair> pointGroups, ConcentrationPointType pointType)
        {
            return pointGroups.Where(pr => pr.PointType == pointType).Select(pr => pr.Point).ToArray();
        }

        /// <summary>
        /// A point's role comes from the collection it is found in. Dictionary.Add throws on a
        /// duplicate key, so a curve key shared by two points anywhere across the groups makes
        /// construction fail.
        /// </summary>
        private void InitializePointGroupMap()
        {
            _pointGroupMap = new Dictionary<IKey, PointGroupPair>();
            foreach (var group in _concentrationGroups)
            {
                foreach (var calibrationCurve in group.CalibrationCurves)
                {
                    foreach (var point in calibrationCurve.IncludedAndExcludedCalibrationPoints)
                    {
                        _pointGroupMap.Add(point.CurveKey, new(point, group, ConcentrationPointType.Calibration));
                    }
                }

                foreach (var channelNormalization in group.ChannelNormalizations)
                {
                    foreach (var point in channelNormalization.IncludedAndExcludedChannelNormalizationPoints)
                    {
                        _pointGroupMap.Add(point.CurveKey, new(point, group, ConcentrationPointType.ChannelNormalization));
                    }
                }

                foreach (var point in group.IncludedAndExcludedSamplePoints)
                {
                    _pointGroupMap.Add(point.CurveKey, new(point, group, ConcentrationPointType.Sample));
                }

                foreach (var point in group.IncludedAndExcludedControlSamplePoints)
                {
                    _pointGroupMap.Add(point.CurveKey, new(point, group, ConcentrationPointType.ControlSample));
                }
            }
        }

        private void CalculateCalibrationCurveChannelNormalizationFitAndResults(CalibrationCurveModel calibrationCurve, IReadOnlyCollection<ChannelNormalizationModel> channelNormalizations)
        {
            // Results are estimated from the fitted curve, so Fit must run before
            // CalculateCalibrationCurveResults.
            CalculateCalibrationCurveChannelNormalization(calibrationCurve, channelNormalizations);
            calibrationCurve.Fit();
            CalculateCalibrationCurveResults(calibrationCurve);
        }

        private void CalculateCalibrationCurveChannelNormalization(CalibrationCurveModel calibrationCurve, IReadOnlyCollection<ChannelNormalizationModel> channelNormalizations)
        {
            foreach (var calibrationPoint in calibrationCurve.IncludedAndExcludedCalibrationPoints)
            {
                // Calibration points pass their own cumulative cycle number and the curve's
                // normalization flow channels, whereas samples use the first cycle number of the
                // curve chosen for them.
                _channelNormalizationCalculator.CalculateChannelNormalization(calibrationPoint.CumulativeCycleNumber, calibrationCurve.ChannelNormalizationFlowChannels, channelNormalizations, calibrationPoint);
            }
        }

        private void CalculateCalibrationCurveResults(CalibrationCurveModel calibrationCurve)
        {
            foreach (var calibrationPoint in calibrationCurve.IncludedAndExcludedCalibrationPoints)
            {
                // One result is stored per mode that the normalization calculator reports.
                foreach (var channelNormalizationMode in _channelNormalizationCalculator.ChannelNormalizationModes)
                {
                    CalculateCalibrationPointResults(channelNormalizationMode, calibrationCurve, calibrationPoint);
                }
            }
        }

        private static void CalculateCalibrationPointResults(ChannelNormalizationMode channelNormalizationMode, ICalibrationCurve calibrationCurve, PointModel calibrationPoint)
        {
            // Excluded calibration points get not-available measured and calculated concentrations
            // and no curve number.
            if (!calibrationPoint.Included)
            {
                calibrationPoint.AssignConcentrations(channelNormalizationMode, ConcentrationValueModel.CreateNotAvailable(), ConcentrationValueModel.CreateNotAvailable(), null);
            }
            else
            {
                var y = calibrationPoint.GetMeasuredValue(channelNormalizationMode);
                // Extrapolation is allowed for calibration points; samples pass false.
                var measuredConcentration = calibrationCurve.EstimateConcentration(channelNormalizationMode, y, true);
                var concentration = CalculateConcentration(measuredConcentration, calibrationPoint.Dilution);

                calibrationPoint.AssignConcentrations(channelNormalizationMode, measuredConcentration, concentration, calibrationCurve.Number);
            }
        }

        private void CalculateSampleChannelNormalizationAndResults(
            ICalibrationCurveCalculator calibrationCurveCalculator,
            IReadOnlyCollection<ChannelNormalizationModel> channelNormalizations,
            PointModel point)
        {
            // A null curve means none could be chosen; normalization still runs below with a null
            // cycle number and null flow channels.
            var calibrationCurve = calibrationCurveCalculator.Calculate(point);

            _channelNormalizationCalculator.CalculateChannelNormalization(calibrationCurve?.FirstCumulativeCycleNumber, calibrationCurve?.ChannelNormalizationFlowChannels, channelNormalizations, point);
            foreach (var channelNormalizationMode in _channelNormalizationCalculator.ChannelNormalizationModes)
            {
                CalculateSampleResults(channelNormalizationMode, calibrationCurve, point);
            }
        }

        private static void CalculateSampleResults(ChannelNormalizationMode channelNormalizationMode, ICalibrationCurve? calibrationCurve, PointModel point)
        {
            // Without a curve, every mode gets not-available concentrations and no curve number.
            if (calibrationCurve == null)
            {
                point.AssignConcentrations(channelNormalizationMode, ConcentrationValueModel.CreateNotAvailable(), ConcentrationValueModel.CreateNotAvailable(), null);
            }
            else
            {
                var y = point.GetMeasuredValue(channelNormalizationMode);
                var measuredConcentration = calibrationCurve.EstimateConcentration(channelNormalizationMode, y, false);
                var concentration = CalculateConcentration(measuredConcentration, point.Dilution);

                point.AssignConcentrations(channelNormalizationMode, measuredConcentration, concentration, calibrationCurve.Number);
            }
        }

        /// <summary>
        /// Checks EqualTo, then GreaterThan, then LessThan; the first value present is scaled and
        /// keeps its qualifier. For example, GreaterThan 12.5 with dilution 4 becomes GreaterThan
        /// 50. With no value present, such as not available, the input is returned unchanged.
        /// </summary>
        private static ConcentrationValueModel CalculateConcentration(
            ConcentrationValueModel measuredConcentration,
            float? dilution)
        {
            if (measuredConcentration.EqualToValue.HasValue)
            {
                return ConcentrationValueModel.CreateEqualTo(CalculateConcentration(measuredConcentration.EqualToValue.Value, dilution));
            }

            if (measuredConcentration.GreaterThanValue.HasValue)
            {
                return ConcentrationValueModel.CreateGreaterThan(CalculateConcentration(measuredConcentration.GreaterThanValue.Value, dilution));
            }

            if (measuredConcentration.LessThanValue.HasValue)
            {
                return ConcentrationValueModel.CreateLessThan(CalculateConcentration(measuredConcentration.LessThanValue.Value, dilution));
            }

            return measuredConcentration;
        }

        private static float CalculateConcentration(float value, float? dilution)
        {
            // Multiplication binds before ??, so a null dilution gives a null product and falls
            // back to the value: 2.5 with dilution 10 gives 25, 2.5 with null gives 2.5, and a
            // dilution of 0 gives 0.
            return value * dilution ?? value;
        }
    }
}
