/*
 * Results for one concentration group keyed by GroupKey: calibration curves, channel
 * normalizations, sample and control sample points, calibration trends and trend curves, each a
 * list that is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public class ConcentrationGroupEntity
    {
        public string GroupKey { get; set; }

        public List<CalibrationCurveEntity> CalibrationCurves { get; set; }

        public List<ChannelNormalizationEntity> ChannelNormalizations { get; set; }

        public List<PointEntity> SamplePoints { get; set; }

        public List<PointEntity> ControlSamplePoints { get; set; }

        public List<CalibrationTrendEntity> CalibrationTrends { get; set; }

        public List<CalibrationTrendCurveEntity> CalibrationTrendCurves { get; set; }
    }
}
