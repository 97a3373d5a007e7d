using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    /// <summary>
    /// The row id an error was reported for; this version's ErrorInfo carries none, so
    /// ErrorReporter records it here. Errors reported without a row give NoRowId.
    /// </summary>
    public static class ErrorRows
    {
        private static readonly ConditionalWeakTable<ErrorInfo, object> RowIds = new ConditionalWeakTable<ErrorInfo, object>();

        public static int RowId(this ErrorInfo error) => RowIds.TryGetValue(error, out var id) ? (int)id : ErrorReporter.NoRowId;

        internal static void SetRowId(this ErrorInfo error, int rowId) => RowIds.Add(error, rowId);
    }
}
