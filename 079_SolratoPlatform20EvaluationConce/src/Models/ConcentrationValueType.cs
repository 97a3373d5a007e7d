/*
 * Qualifies a concentration value as not available, or equal to, greater than or less than a
 * number.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    [TypeConverter(typeof(EnumTypeConverter<ConcentrationValueType>))]
    public enum ConcentrationValueType
    {
        NotAvailable,
        EqualTo,
        GreaterThan,
        LessThan
    }
}
