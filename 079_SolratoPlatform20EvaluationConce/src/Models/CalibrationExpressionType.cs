/*
 * Lists the calibration expression forms: a four-parameter expression or a linear regression.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    [TypeConverter(typeof(EnumTypeConverter<CalibrationExpressionType>))]
    public enum CalibrationExpressionType
    {
        FourParameter,
        LinearRegression
    }
}
