/*
 * Shortens text to its first maxLength characters and returns shorter text unchanged.
 */
namespace Solrato.Platform20.Common.Import.Parsers
{
    public static class StringExtensions
    {
        public static string TrimLength(this string text, int maxLength)
        {
            if (text.Length > maxLength)
            {
                return text.Substring(0, maxLength);
            }

            return text;
        }
    }
}
