using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Common.ConfigTextFile
{
    /// <summary>
    /// Utility to read configuration text file.
    /// </summary>
    static public class ConfigTextFileHandler
    {
        /// <summary>
        /// Read a bool configuration value from a config text file.
        /// </summary>
        /// <param name="key">The key of the configuration.</param>
        /// <param name="configFileFullPath">The configuration text file's full path.</param>
        /// <returns>The value of the configuration.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool")]
        static public bool GetBoolConfigValue(string key, string configFileFullPath)
        {
            bool value;
            if (bool.TryParse(GetConfigValue(key, configFileFullPath), out value))
            { 
                return value; 
            }

            // A missing file, a missing key and an unparseable value all throw this same
            // exception.
            throw new ArgumentOutOfRangeException("key", "The configuration value for the given key could not be found.");
        }

        /// <summary>
        /// Read a string configuration value from a config text file,
        /// </summary>
        /// <param name="key">The key of the configuration.</param>
        /// <param name="configFileFullPath">The configuration text file's full path.</param>
        /// <returns>The value of the configuration.</returns>
        static public string GetConfigValue(string key, string configFileFullPath)
        {
            if (!File.Exists(configFileFullPath)) 
            { 
                return null; 
            }

            var keyValues = GetConfigurationKeyValues(configFileFullPath);

            return keyValues.ContainsKey(key) ? keyValues[key] : null;
        }

        /// <summary>
        /// Get the key-value pairs of a configuration text file
        /// </summary>
        /// <param name="configFileFullPath">The configuration text file's full path.</param>
        /// <returns>The key-value pairs of the configuration</returns>
        static public Dictionary<string, string> GetConfigurationKeyValues(string configFileFullPath)
        {
            // Lines are split on CRLF or LF. A line with no '=' or with more than one is dropped
            // later.
            string[] stringLines = File.ReadAllText(configFileFullPath).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            var stringTable = stringLines.Select(l => l.Split('=')).ToArray();

            TrimTableValues(stringTable);

            return ConvertToDictionary(stringTable);
        }

        /// <summary>
        /// Writes key value dictionary to the config text file.
        /// </summary>
        /// <param name="keyValueDictionary">Key value dictionary.</param>
        /// <param name="configFileFullPath">The configuration text file's full path.</param>
        static public void WriteConfigurationKeyValues(Dictionary<string, string> keyValueDictionary, string configFileFullPath)
        {
            var configStringBuilder = new StringBuilder();
            foreach (var keyValue in keyValueDictionary)
            {
                // Writes "key = value". The reader trims around '=', so the round trip keeps keys
                // and values but loses comments and unparsed lines.
                configStringBuilder.AppendLine(FormattableString.Invariant($"{keyValue.Key} = {keyValue.Value}"));
            }

            File.WriteAllText(configFileFullPath, configStringBuilder.ToString());
        }

        static private void TrimTableValues(string[][] table)
        {
            for (var row = 0; row < table.Length; ++row)
            {
                for (var column = 0; column < table[row].Length; ++column)
                {
                    // Trimming happens before the dictionary is built, so "a = b" and "a=b" give
                    // the same entry.
                    table[row][column] = table[row][column].Trim();
                }
            }
        }

        static private Dictionary<string, string> ConvertToDictionary(string[][] table)
        {
            var configValues = new Dictionary<string, string>();
            foreach (var row in table)
            {
                // A repeated key makes Add throw ArgumentException, so a file with a duplicate key
                // cannot be read.
                if (row.Length == 2) { configValues.Add(row[0], row[1]); } 
            }

            return configValues;
        }
    }
}
