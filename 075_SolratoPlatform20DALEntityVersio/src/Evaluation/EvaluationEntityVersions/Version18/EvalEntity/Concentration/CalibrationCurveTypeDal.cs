using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    /// <summary>
    /// Value types used in the <see cref="CalibrationCurveDal"/>.  
    /// </summary>
    public enum CalibrationCurveTypeDal
    {
        /// <summary>
        /// The calibration curve should use the first encountered, preceding injection to calibration run. 
        /// </summary>
        [DataMember]
        [Display(Name = "CalibrationCurveTypeDALPreceding", ResourceType = typeof(CalibrationUIResources))]
        Preceding = 0,

        /// <summary>
        /// The calibration curve should use an average of all preceding and following injections run. 
        /// </summary>
        [DataMember]
        [Display(Name = "CalibrationCurveTypeDALAverage", ResourceType = typeof(CalibrationUIResources))]
        Average = 1,

        /// <summary>
        /// The calibration curve should use a sophisticated method where the response is fit to a drift curve.
        /// The calibration value for sample i is then determined by the curve at the time of injection run. 
        /// </summary>
        [DataMember]
        [Display(Name = "CalibrationCurveTypeDALTrend", ResourceType = typeof(CalibrationUIResources))]
        Trends = 2
    }
}
