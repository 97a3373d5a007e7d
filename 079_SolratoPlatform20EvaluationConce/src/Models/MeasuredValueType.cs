/*
 * Lists the kinds of measured value: relative response or slope.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    [TypeConverter(typeof(EnumTypeConverter<MeasuredValueType>))]
    public enum MeasuredValueType
    {
        RelativeResponse,
        Slope
    }
}
