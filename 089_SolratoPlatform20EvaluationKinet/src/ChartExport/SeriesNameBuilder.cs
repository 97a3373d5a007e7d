/*
 * Builds a display name for a series from its optional run number and its group key.
 */
using System.Globalization;
using System.Text;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport
{
    public static class SeriesNameBuilder
    {
        public static string CreateName(SeriesModel series)
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (series.RunNumber.HasValue)
            {
                stringBuilder.Append("Run ");
                stringBuilder.Append(series.RunNumber.Value.ToString(CultureInfo.CurrentCulture));
                stringBuilder.Append(", ");
            }

            // Semicolons in the group key become commas, so run 3 with key "A;B" yields "Run 3, A,
            // B".
            stringBuilder.Append(series.GroupKey.Replace(";", ", "));

            return stringBuilder.ToString();
        }
    }
}
