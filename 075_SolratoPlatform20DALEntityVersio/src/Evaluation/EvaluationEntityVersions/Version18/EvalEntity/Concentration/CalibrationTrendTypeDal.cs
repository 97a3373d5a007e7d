using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_2.ValueTypes;
using Solrato.Utility;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Concentration
{
    /// <summary>
    /// Value type to indicate the type of calibration trend that was calculated.
    /// </summary>
    public enum CalibrationTrendTypeDal
    {
        /// <summary>
        /// No calibration or less than 3 pilot injections, so <see cref="CalibrationCurveTypeDal.Trends"/> type calibration
        /// cannot be calculated.
        /// </summary>
        [DataMember]
        [DisplayEnumeration(Name = "CalibrationTrendTypeDALNoFitPerformed", ResourceType = typeof(CalibrationUIResources))]
        NoFitPerformed = 0,

        /// <summary>
        /// A second degree polynomial trend fit was successful.
        /// </summary>
        [DataMember]
        [DisplayEnumeration(Name = "CalibrationTrendTypeDALSecondDegreePolynomialFitSuccessful", ResourceType = typeof(CalibrationUIResources))]
        SecondDegreePolynomialFitSuccessful = 1,

        /// <summary>
        /// A linear regression trend fit was successful.
        /// </summary>
        [DataMember]
        [DisplayEnumeration(Name = "CalibrationTrendTypeDALLinearRegressionFitSuccessful", ResourceType = typeof(CalibrationUIResources))]
        LinearRegressionFitSuccessful = 2,

        /// <summary>
        /// An error occurred during calibration calculations.
        /// </summary>
        [DataMember]
        [DisplayEnumeration(Name = "CalibrationTrendTypeDALCalculationError", ResourceType = typeof(CalibrationUIResources))]
        CalculationError = 3,

    }
}
