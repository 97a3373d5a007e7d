/*
 * Collects all concentration results of one group under GroupKey: calibration curves, channel
 * normalizations, sample and control sample points, and calibration trends with their curves.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration
{
    using System.Collections.Generic;

    public class ConcentrationGroupEntity
    {
        public string GroupKey { get; set; }
        public List<CalibrationCurveEntity> CalibrationCurves { get; set; }
        public List<ChannelNormalizationEntity> ChannelNormalizations { get; set; }
        public List<PointEntity> SamplePoints { get; set; }
        public List<PointEntity> ControlSamplePoints { get; set; }
        /// <summary>
        /// Trends and trend curves are kept in two separate lists.
        /// </summary>
        public List<CalibrationTrendEntity> CalibrationTrends { get; set; }
        public List<CalibrationTrendCurveEntity> CalibrationTrendCurves { get; set; }
    }
}
