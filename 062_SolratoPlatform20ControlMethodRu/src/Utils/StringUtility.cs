/*
 * Normalizes whitespace with precompiled regexes: CleanText first trims and collapses spaces on
 * each line, then merges runs of line breaks into one chosen line end and trims line breaks at
 * both ends.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.Utils
{
    public static class StringUtility
    {
        /// <summary>
        /// In multiline mode this strips spaces, tabs and carriage returns before each line end,
        /// and spaces and tabs at each line start, so "a \r\n  b" becomes "a\nb".
        /// </summary>
        public static readonly Regex SpacesAtLineEndRegex = new Regex(
            "([ \\t\\r]+$)|(^[ \\t]+)",
            RegexOptions.Multiline | RegexOptions.Compiled);

        public static readonly Regex MultipleSpacesRegex = new Regex(
            "[\t ]+", RegexOptions.Multiline | RegexOptions.Compiled);

        public static readonly Regex TrimLineEndsRegex = new Regex(
            "[\\r\\n]+", RegexOptions.Multiline | RegexOptions.Compiled);

        public static string CleanWhiteSpace(string text)
        {
            text = SpacesAtLineEndRegex.Replace(text, "");
            text = MultipleSpacesRegex.Replace(text, " ");
            return text;
        }
        public static string CleanLineEnds(string text, string useLineEnd)
        {
            // Any run of CR and LF characters, including blank lines, becomes one useLineEnd.
            text = TrimLineEndsRegex.Replace(text, useLineEnd);
            return text.Trim(Common.CrLfArray);
        }
        
        public static string CleanLineEnds(string text)
        {
            return CleanLineEnds(text, "\n");
        }

        public static string CleanText(string text, string useLineEnd)
        {
            text = CleanWhiteSpace(text);
            return CleanLineEnds(text, useLineEnd);
        }

        public static string CleanText(string text)
        {
            return CleanText(text, "\n");
        }

        /// <summary>
        /// Formats with the default format under invariant culture, so 1.5 stays "1.5" whatever the
        /// current culture.
        /// </summary>
        internal static string Invariant(IFormattable formattable)
        {
            return formattable.ToString(null, CultureInfo.InvariantCulture);
        }
    }
}
