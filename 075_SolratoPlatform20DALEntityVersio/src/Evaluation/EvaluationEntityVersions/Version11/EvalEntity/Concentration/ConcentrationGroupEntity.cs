using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing concentration parameters/results for a group of curves
    /// </summary>
    public class ConcentrationGroupEntity
    {
        /// <summary>
        /// Key that identifies this group of curves. The lists below hold the results for this
        /// group only.
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// Gets or sets the calibration curve parameters/results entities
        /// </summary>
        /// <remarks>
        /// Note: This entity contains information in ChannelNormalizationEntity for calibration curve points too. This is
        ///       to avoid storing similar information twice (because some of the calibration curve points end in the
        ///       ChannelNormalizationEntity) - the special case in this is calibration curve points can end with multiple 
        ///       normalization factors because they are not only from the "host group" when generating calibration curves.
        /// </remarks>
        public List<CalibrationCurveEntity> CalibrationCurves { get; set; }

        /// <summary>
        /// Gets or sets the channel normalization entities
        /// </summary>
        public List<ChannelNormalizationEntity> ChannelNormalizations { get; set; }

        /// <summary>
        /// Gets or sets all normalized sample points in the group (without missing injections)
        /// </summary>
        public List<PointEntity> SamplePoints { get; set; }

        /// <summary>
        /// Gets or sets all normalized control sample points in the group (without missing injections)
        /// </summary>
        public List<PointEntity> ControlSamplePoints { get; set; }

        /// <summary>
        /// Gets or sets the calibration trend parameters/results entities
        /// </summary>
        public List<CalibrationTrendEntity> CalibrationTrends { get; set; }

        /// <summary>
        /// Gets or sets the calibration trend curve parameters/results entities
        /// </summary>
        public List<CalibrationTrendCurveEntity> CalibrationTrendCurves { get; set; }
    }
}
