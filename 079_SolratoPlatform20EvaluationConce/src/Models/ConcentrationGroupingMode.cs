/*
 * Lists the two concentration grouping modes, serial and parallel, and attaches a custom type
 * converter.
 */
using System.ComponentModel;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    [TypeConverter(typeof(EnumTypeConverter<ConcentrationGroupingMode>))]
    public enum ConcentrationGroupingMode
    {
        Serial,
        Parallel
    }
}
