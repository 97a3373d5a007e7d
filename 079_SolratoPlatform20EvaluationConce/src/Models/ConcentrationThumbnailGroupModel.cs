/*
 * Groups one set of calibration curves, trends, trend curves, sample, control sample and channel
 * normalization points under a group key. The constructor builds a lookup from each point's curve
 * key to the point, and Contains and GetPointIfExists answer from it. Trends and trend curves are
 * not in this lookup. Equality and hash code use only GroupKey.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class ConcentrationThumbnailGroupModel
    {
        private readonly IReadOnlyDictionary<IKey, PointModel> _curveKeyToPointMap;

        public string GroupKey { get; }
        public IReadOnlyCollection<CalibrationCurveModel> CalibrationCurves { get; }
        public IReadOnlyCollection<CalibrationTrendModel> CalibrationTrends { get; }
        public CalibrationTrendCurveCollectionModel CalibrationTrendCurves { get; }
        public IReadOnlyCollection<PointModel> IncludedAndExcludedSamplePoints { get; }
        public IReadOnlyCollection<PointModel> IncludedAndExcludedControlSamplePoints { get; }
        public IReadOnlyCollection<ChannelNormalizationModel> ChannelNormalizations { get; }

        public ConcentrationThumbnailGroupModel(
            string groupKey,
            IReadOnlyCollection<CalibrationCurveModel> calibrationCurves,
            IReadOnlyCollection<CalibrationTrendModel> calibrationTrends,
            CalibrationTrendCurveCollectionModel calibrationTrendCurves,
            IReadOnlyCollection<PointModel> includedAndExcludedSamplePoints,
            IReadOnlyCollection<PointModel> includedAndExcludedControlSamplePoints,
            IReadOnlyCollection<ChannelNormalizationModel> channelNormalizations)
        {
            GroupKey = groupKey;
            CalibrationCurves = calibrationCurves;
            CalibrationTrends = calibrationTrends;
            CalibrationTrendCurves = calibrationTrendCurves;
            IncludedAndExcludedSamplePoints = includedAndExcludedSamplePoints;
            IncludedAndExcludedControlSamplePoints = includedAndExcludedControlSamplePoints;
            ChannelNormalizations = channelNormalizations;

            // Collects each calibration curve's points without expected concentration and its
            // calibration points, then the sample, control sample and normalization points;
            // ToDictionary throws on a repeated curve key, so each key must occur only once across
            // all of these.
            _curveKeyToPointMap =
                CalibrationCurves.SelectMany(c => c.CalibrationWithoutExpectedConcentrationPoints.Concat(c.IncludedAndExcludedCalibrationPoints))
                    .Concat(IncludedAndExcludedSamplePoints)
                    .Concat(IncludedAndExcludedControlSamplePoints)
                    .Concat(ChannelNormalizations.SelectMany(c => c.IncludedAndExcludedChannelNormalizationPoints))
                    .ToDictionary(p => p.CurveKey, p => p);
        }

        /// <summary>
        /// Matches by curve key, so a different PointModel object with the same key also counts as
        /// contained.
        /// </summary>
        public bool Contains(PointModel point)
        {
            return _curveKeyToPointMap.ContainsKey(point.CurveKey);
        }

        public PointModel GetPointIfExists(IKey curveKey)
        {
            // Returns null when no point has this key.
            return _curveKeyToPointMap.TryGetValue(curveKey, out var result) ? result : null;
        }

        public override bool Equals(object obj)
        {
            // Two groups with the same key are equal whatever their curves and points hold.
            return obj is ConcentrationThumbnailGroupModel m && GroupKey == m.GroupKey;
        }

        public override int GetHashCode()
        {
            return GroupKey.GetHashCode();
        }
    }
}
