/*
 * Pulls the server and database values out of a connection string once, at construction, by plain
 * text search for their keywords. Each value is an empty string when the input is null or empty,
 * or when its keyword is absent. The value runs from the end of the keyword to the next semicolon,
 * or to the end of the string if there is none.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    public class ConnectionStringParser
    {
        public string ConnectionString { get; }

        public string ServerName { get; }

        public string DatabaseId { get; }

        public ConnectionStringParser(string connectionString)
        {
            ConnectionString = connectionString ?? string.Empty;
            ServerName = GetSubstring("Data Source=");
            DatabaseId = GetSubstring("Initial Catalog=");
        }

        private string GetSubstring(string text)
        {
            if (string.IsNullOrEmpty(ConnectionString))
            {
                return string.Empty;
            }
            // The search ignores case and takes the first match anywhere in the string.
            // Surrounding whitespace is not trimmed.
            var startIndexOfText = ConnectionString.IndexOf(text, StringComparison.OrdinalIgnoreCase);
            if (startIndexOfText < 0)
            {
                return string.Empty;
            }
            // For "Data Source=srv;Initial Catalog=db", the keyword starts at 0 and the semicolon
            // is at 15. The value therefore starts at 12, ends at 14 and has length 3, giving
            // "srv". A last value with no semicolon runs to the end of the string.
            var endIndexOfText = ConnectionString.IndexOf(";", startIndexOfText + 1, StringComparison.Ordinal);
            var startIndexOfSubString = startIndexOfText + text.Length;
            var endIndexOfSubString = (endIndexOfText > -1) ? endIndexOfText - 1 : (ConnectionString.Length - 1);
            var lengthOfSubString = 1 + endIndexOfSubString - startIndexOfSubString;
            return ConnectionString.Substring(startIndexOfSubString, lengthOfSubString);
        }
    }
}
