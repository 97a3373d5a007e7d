/*
 * Column data type: Boolean, Date, Number or String.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables
{
    /// <summary>
    /// Silences the naming rule that member names such as Boolean and String would otherwise
    /// trigger.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum TableColumnType
    {
        Boolean,
        Date,
        Number,
        String,
    }
}
