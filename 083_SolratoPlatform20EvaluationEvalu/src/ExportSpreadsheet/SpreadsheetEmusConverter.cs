/*
 * Converts between pixels at 96 DPI and EMUs at 914400 per inch, so one pixel is 9525 EMUs. Each
 * result is truncated toward zero and cast to int.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet
{
    internal static class SpreadsheetEmusConverter
    {
        private const double EmusPerInch = 914400d;

        private const double DpiX = 96d;

        public static int ConvertPixelsToEmus(long pixels)
        {
            return (int)(pixels * EmusPerInch / DpiX);
        }

        public static int ConvertEmusToPixels(long emus)
        {
            return (int)(emus * DpiX / EmusPerInch);
        }
    }
}
