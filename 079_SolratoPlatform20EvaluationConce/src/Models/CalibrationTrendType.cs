/*
 * Records the outcome of a calibration trend fit: not performed, a successful second-degree
 * polynomial or linear regression fit, or a calculation error.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    [TypeConverter(typeof(EnumTypeConverter<CalibrationTrendType>))]
    public enum CalibrationTrendType
    {
        NoFitPerformed,
        SecondDegreePolynomialFitSuccessful,
        LinearRegressionFitSuccessful,
        CalculationError
    }
}
