using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    /// <summary>
    /// Value types used to define different calibration methods in the <see cref="ConcentrationSetupDal"/>.
    /// </summary>
    public enum CalibrationExpressionTypeDal
    {
        /// <summary>
        /// The standard four parameter fit method for calibration.
        /// </summary>
        [DataMember]
        [Display(Name = "CalibrationExpressionTypeDALFourParameter", ResourceType = typeof(CalibrationUIResources))]
        FourParameter = 0,

        /// <summary>
        /// Linear regression as calibration method.
        /// </summary>
        [DataMember]
        [Display(Name = "CalibrationExpressionTypeDALLinearRegression", ResourceType = typeof(CalibrationUIResources))]
        LinearRegression = 1
    }
}
