/*
 * Rewrites the decimal separator inside the concentration part of a control id, after the last "
 * [Conc=" marker, to match the current culture, and caches each conversion. Text before the marker
 * is left unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries
{
    internal static class ControlIdConverter
    {
        public static string ConvertToCurrentCulture(string controlId)
        {
            return ConvertSeparator(controlId, CurrentSeparatorStatic, OtherSeparatorStatic, CacheStatic);
        }

        public static string ConvertSeparator(string controlId, char currentSeparator, char otherSeparator, ConcurrentDictionary<string, string> cache)
        {
            if (string.IsNullOrEmpty(controlId))
            {
                return controlId;
            }

            // Only ids that contain the marker are cached; ids without it are returned as they are
            // on every call.
            if (cache.TryGetValue(controlId, out var convertedId))
            {
                return convertedId;
            }

            var markerIndex = controlId.LastIndexOf(" [Conc=", StringComparison.Ordinal);
            if (markerIndex < 0)
            {
                return controlId;
            }

            var concentrationStart = markerIndex + " [Conc=".Length;
            var stringBuilder = new StringBuilder();
            for (var i = 0; i < controlId.Length; i++)
            {
                var c = controlId[i];
                // Example with a comma culture: "Ctrl 1.5 [Conc=1.5]" becomes "Ctrl 1.5
                // [Conc=1,5]", because the dot before the marker is kept.
                stringBuilder.Append((i < concentrationStart || c != otherSeparator) ? c : currentSeparator);
            }

            convertedId = stringBuilder.ToString();
            cache.TryAdd(controlId, convertedId);
            return convertedId;
        }

        /// <summary>
        /// Read once, at type initialization; a later culture change neither alters the separators
        /// nor clears cached results.
        /// </summary>
        private static readonly char CurrentSeparatorStatic = (string.Equals(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ",", StringComparison.Ordinal) ? ',' : '.');

        private static readonly char OtherSeparatorStatic = ((CurrentSeparatorStatic == ',') ? '.' : ',');

        private static readonly ConcurrentDictionary<string, string> CacheStatic = new ConcurrentDictionary<string, string>(StringComparer.Ordinal);
    }
}
