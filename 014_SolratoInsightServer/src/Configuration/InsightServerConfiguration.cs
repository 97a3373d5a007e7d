/*
 * Holds the server's settings: the license server address, the database connection string, the
 * protocol and log folders, and the token lifetime. It persists them as a text file whose first
 * line is a persistence version number and whose remaining lines are indented JSON. SaveToFile
 * writes version 1, and FromFile checks the version before deserializing the rest. TryReadFromFile
 * wraps FromFile, turns its exceptions into a result code and hands back a caller-supplied default
 * on failure. CreateDefault builds fallback values from the executable directory.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Solrato.Insight.Server.Configuration
{
    [SuppressMessage("Design", "CA1034:Nested types should not be visible", Justification = "It is clearer to nest the pair because config is meaningless without the result value")]
    public sealed class InsightServerConfiguration
    {
        /// <summary>
        /// The outcome of TryReadFromFile; only Success means the out value was read from the file.
        /// </summary>
        public enum ConfigurationFileReadResult
        {
            Success,
            FileNotFound,
            FormatError,
        }

        /// <summary>
        /// The path is resolved under the machine-wide common application data folder, so it
        /// depends on that folder's location on the current machine.
        /// </summary>
        public static string DefaultLogDirectory =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Solrato", "Insight", "Server");

        /// <summary>
        /// The executable directory becomes ProtocolFolder, the license server defaults to
        /// localhost, and tokens stay valid for 30 days.
        /// </summary>
        public static InsightServerConfiguration CreateDefault(string serverExecutableDirectory) =>
            new InsightServerConfiguration("localhost",
                @"Data Source=.\SQLEXPRESS;Initial Catalog=Solrato Insight Database;MultipleActiveResultSets=True;Integrated Security=SSPI;Encrypt=True;TrustServerCertificate=True;",
                serverExecutableDirectory,
                DefaultLogDirectory,
                TimeSpan.FromDays(30)
            );

        /// <summary>
        /// Null strings are rejected with ArgumentNullException, but empty strings are accepted.
        /// The parameter names match the property names, which lets System.Text.Json bind JSON
        /// values through this constructor when deserializing.
        /// </summary>
        public InsightServerConfiguration(string licenseServerAddress,
            string databaseConnectionString,
            string protocolFolder,
            string logFolder,
            TimeSpan maximumTokenValidTime)
            {
            LicenseServerAddress = licenseServerAddress ?? throw new ArgumentNullException(nameof(licenseServerAddress));
            DatabaseConnectionString = databaseConnectionString ?? throw new ArgumentNullException(nameof(databaseConnectionString));
            ProtocolFolder = protocolFolder ?? throw new ArgumentNullException(nameof(protocolFolder));
            LogFolder = logFolder ?? throw new ArgumentNullException(nameof(logFolder));
            MaximumTokenValidTime = maximumTokenValidTime;
        }

        public string LicenseServerAddress { get; private set; }

        public string DatabaseConnectionString { get; private set; }

        public string ProtocolFolder { get; private set; }

        public string LogFolder { get; private set; }

        public TimeSpan MaximumTokenValidTime { get; private set; }

        public void SaveToFile(string configurationFilePath)
        {
            string json = JsonSerializer.Serialize(this, new JsonSerializerOptions(JsonSerializerOptions.Default) { WriteIndented = true });
            // The leading "1" line is the persistence version that FromFile parses before it reads
            // the JSON.
            File.WriteAllText(configurationFilePath, 1.ToString(CultureInfo.InvariantCulture) + Environment.NewLine + json);
        }

        public static ConfigurationFileReadResult TryReadFromFile(string configurationFilePath, out InsightServerConfiguration configuration, InsightServerConfiguration defaultValue)
        {
            // This is assigned before the try, so every failing path returns with the default
            // still in the out parameter.
            configuration = defaultValue;
            try
            {
                configuration = FromFile(configurationFilePath);
                return ConfigurationFileReadResult.Success;
            }
            catch (IOException)
            {
                // Every IOException is reported as FileNotFound, whether it comes from a missing
                // file or directory or from another read failure.
                return ConfigurationFileReadResult.FileNotFound;
            }
            catch (JsonException)
            {
                return ConfigurationFileReadResult.FormatError;
            }
            catch (FormatException)
            {
                return ConfigurationFileReadResult.FormatError;
            }
            catch (OverflowException)
            {
                return ConfigurationFileReadResult.FormatError;
            }
            catch (ArgumentNullException)
            {
                return ConfigurationFileReadResult.FormatError;
            }
            catch (IndexOutOfRangeException)
            {
                // An empty file makes lines[0] throw this exception, so it is reported as a format
                // error.
                return ConfigurationFileReadResult.FormatError;
            }
        }

        public static InsightServerConfiguration FromFile(string configurationFilePath)
        {
            var lines = File.ReadAllLines(configurationFilePath);
            // A first line of "1" selects the JSON branch. "2" ends in FormatException from the
            // throw below, "abc" ends in FormatException from the parse, and a number beyond int
            // range ends in OverflowException.
            var persistenceVersion = int.Parse(lines[0], CultureInfo.InvariantCulture);
            if (persistenceVersion == 1)
            {
                // The lines after the first are rejoined with newlines, which restores the JSON
                // text that SaveToFile wrote after the version line.
                return JsonSerializer.Deserialize<InsightServerConfiguration>(string.Join(Environment.NewLine, lines.Skip(1)));
            }
            throw new FormatException("Unknown persistence version " + lines[0]);
        }
    }
}
