using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    /// <summary>
    /// Represents the Entity of the CalibrationGroup.
    /// </summary>
    public class ConcentrationGroupEntity
    {
        /// <summary>
        /// Gets or sets the GroupKey of the CalibrationGroup.
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets the CalibrationCurves of the CalibrationGroup.
        /// </summary>
        public List<CalibrationCurveEntity> CalibrationCurves { get; set; }

        /// <summary>
        /// Gets or sets the ChannelNormalizations of the CalibrationGroup.
        /// </summary>
        public List<ChannelNormalizationEntity> ChannelNormalizations { get; set; }

        /// <summary>
        /// Gets or sets the SamplePoints of the CalibrationGroup.
        /// </summary>
        public List<PointEntity> SamplePoints { get; set; }

        /// <summary>
        /// Gets or sets the ControlSamplePoints of the CalibrationGroup.
        /// </summary>
        public List<PointEntity> ControlSamplePoints { get; set; }

        /// <summary>
        /// Gets or sets the CalibrationTrends of the CalibrationGroup.
        /// </summary>
        public List<CalibrationTrendEntity> CalibrationTrends { get; set; }

        /// <summary>
        /// Gets or sets the CalibrationTrendCurves of the CalibrationGroup.
        /// </summary>
        public List<CalibrationTrendCurveEntity> CalibrationTrendCurves { get; set; }
    }
}
