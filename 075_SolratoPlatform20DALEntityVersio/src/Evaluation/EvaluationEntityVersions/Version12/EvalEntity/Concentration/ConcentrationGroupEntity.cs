/*
 * Gathers everything stored for one concentration group under its GroupKey: calibration curves,
 * channel normalizations, sample and control-sample points, and calibration trends with their
 * curves.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public class ConcentrationGroupEntity
    {
        public string GroupKey { get; set; }
        
        public List<CalibrationCurveEntity> CalibrationCurves { get; set; }
        public List<ChannelNormalizationEntity> ChannelNormalizations { get; set; }

        /// <summary>
        /// Sample points and control-sample points share the PointEntity type.
        /// </summary>
        public List<PointEntity> SamplePoints { get; set; }
        public List<PointEntity> ControlSamplePoints { get; set; }

        public List<CalibrationTrendEntity> CalibrationTrends { get; set; }
        public List<CalibrationTrendCurveEntity> CalibrationTrendCurves { get; set; }
    }
}
