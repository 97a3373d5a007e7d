/*
 * Groups everything computed for one concentration group under a single key: calibration curves,
 * trends, trend curves, sample and control sample points, and channel normalizations. The model's
 * values are set only by its constructor, and no member changes them after that. Two models are
 * equal when their group keys match, whatever the collections hold. A separate static factory
 * builds the persisted entity with empty lists, so a new group starts with no curves or points.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public class ConcentrationGroupModel
    {
        public string GroupKey { get; }
        public IReadOnlyCollection<CalibrationCurveModel> CalibrationCurves { get; }
        public IReadOnlyCollection<CalibrationTrendModel> CalibrationTrends { get; }
        public CalibrationTrendCurveCollectionModel CalibrationTrendCurves { get; }
        public IReadOnlyCollection<PointModel> IncludedAndExcludedSamplePoints { get; }
        public IReadOnlyCollection<PointModel> IncludedAndExcludedControlSamplePoints { get; }
        public IReadOnlyCollection<ChannelNormalizationModel> ChannelNormalizations { get; }

        public ConcentrationGroupModel(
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
        }

        /// <summary>
        /// Returns a ConcentrationGroupEntity rather than a model, with every list empty but not
        /// null, so callers can add to them at once.
        /// </summary>
        public static ConcentrationGroupEntity CreateDefaultEntity(string groupKey)
        {
            return new ConcentrationGroupEntity
            {
                GroupKey = groupKey,
                CalibrationCurves = new List<CalibrationCurveEntity>(),
                CalibrationTrends = new List<CalibrationTrendEntity>(),
                CalibrationTrendCurves = new List<CalibrationTrendCurveEntity>(),
                SamplePoints = new List<PointEntity>(),
                ControlSamplePoints = new List<PointEntity>(),
                ChannelNormalizations = new List<ChannelNormalizationEntity>()
            };
        }

        public override bool Equals(object obj)
        {
            // Only GroupKey takes part in equality, compared by ordinal string equality, so two
            // groups with different contents but the same key are treated as the same.
            return obj is ConcentrationGroupModel o && string.Equals(GroupKey, o.GroupKey);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, which uses only GroupKey; a null GroupKey makes this call
            // throw NullReferenceException, although Equals accepts a null key.
            return GroupKey.GetHashCode();
        }
    }
}
