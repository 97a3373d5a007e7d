using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style
{
    /// <summary>
    /// Custom formats are added to the stylesheet under the given id. The same code "mm" means
    /// month or minutes depending on its context in the format.
    /// </summary>
    internal static class NumberingFormatCreator
    {
        // Explanation of format codes for custom cell types:
        // d -> Day of month displayed without leading zero (2 for February 2 or 12 for February 12)
        // dd -> Day of month displayed with leading zero (02 for February 2 or 12 for February 12)
        // mm -> Month as number with leading zero, (02 for February or 12 for december)
        // yyyy -> Year displayed as 4 digit number
        // hh -> Hour from 0-23 with leading zero
        // mm -> Minutes with leading zero
        // ss -> Seconds with leading zero
        public static NumberingFormat Create(uint numberFormatId, string format)
        {
            return new NumberingFormat
            {
                NumberFormatId = UInt32Value.FromUInt32(numberFormatId),
                FormatCode = StringValue.FromString(format)
            };
        }
    }
}
