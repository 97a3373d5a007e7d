/*
 * Lists the calibration curve choices, preceding, average and trends, and attaches a custom type
 * converter.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    [TypeConverter(typeof(EnumTypeConverter<CalibrationCurveType>))]
    public enum CalibrationCurveType
    {
        Preceding,
        Average,
        Trends
    }
}
