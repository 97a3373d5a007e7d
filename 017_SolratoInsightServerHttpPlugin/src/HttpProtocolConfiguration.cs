using System;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Solrato.Insight.Server.HttpPlugin
{
    public sealed class HttpProtocolConfiguration
    {
        /// <summary>
        /// Returns the default directory for persisted tokens. This is typically the directory that the current user is allowed to write to files in.
        /// </summary>
        /// <returns>The default directory that the current user is allowed to write to.</returns>
        public static string DefaultPersistenceDirectoryForCurrentUser()
        {
            // Resolves to a per-user folder under local application data, so tokens persisted by
            // one Windows account are kept apart from another account's.
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "Solrato", "Insight", "Api");
        }

        /// <summary>
        /// A new instance is built on every access; port 50000 over https on localhost is the
        /// fallback address.
        /// </summary>
        public static HttpProtocolConfiguration Default =>
            new HttpProtocolConfiguration(
                uri: new Uri("https://localhost:50000"),
                tokenPersistenceDirectory: DefaultPersistenceDirectoryForCurrentUser());

        public HttpProtocolConfiguration(
            Uri uri,
            string tokenPersistenceDirectory)
        {
            Uri = uri ?? throw new ArgumentNullException(nameof(uri));
            TokenPersistenceDirectory = tokenPersistenceDirectory ??
                                        throw new ArgumentNullException(nameof(tokenPersistenceDirectory));
        }

        public Uri Uri { get; private set; }

        public string TokenPersistenceDirectory { get; }

#nullable enable
        private sealed class ConfigPersistence
        {
            public Uri? Uri { get; set; } = null;
        }
#nullable disable

        public string GetPersistenceString()
        {
            var builder = new StringBuilder();
            // The first line is a format version number and the JSON body follows.
            // FromPersistenceLines only accepts "1", so any change to the JSON shape needs a new
            // version case there.
            return builder.AppendLine("1")
                .AppendLine(JsonConvert.SerializeObject(
                    new ConfigPersistence { Uri = Uri },
                    Formatting.Indented))
                .ToString();
        }

        public void SaveToFile(string filePath)
        {
            File.WriteAllText(filePath, GetPersistenceString());
        }

        public HttpProtocolConfiguration WithUri(Uri uri)
        {
            return new HttpProtocolConfiguration(uri, TokenPersistenceDirectory);
        }

        public enum ConfigurationFileReadResult
        {
            Success,
            FileNotFound,
            FormatError
        }

#nullable enable
        /// <summary>
        /// The configuration out value is set to defaultValue before reading and keeps that value on
        /// every failure path.
        /// </summary>
        public static ConfigurationFileReadResult TryReadFromFile(string filePath,
            out HttpProtocolConfiguration? configuration, HttpProtocolConfiguration defaultValue)
        {
            configuration = defaultValue;
            try
            {
                configuration = FromPersistenceLines(File.ReadAllLines(filePath));
                return ConfigurationFileReadResult.Success;
            }
            catch (IOException)
            {
                return ConfigurationFileReadResult.FileNotFound;
            }
            catch (FormatException)
            {
                return ConfigurationFileReadResult.FormatError;
            }
            catch (JsonException)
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
        }
#nullable disable

        /// <summary>
        /// Reads the configuration from a file.
        /// </summary>
        /// <param name="filePath">Path to the configuration file.</param>
        /// <returns>The configuration loaded from the file.</returns>
        /// <exception cref="FileNotFoundException">There is no file at the specified path.</exception>
        /// <exception cref="IOException">An IO error occurred.</exception>
        public static HttpProtocolConfiguration FromFile(string filePath)
        {
            return FromPersistenceLines(File.ReadAllLines(filePath));
        }

        /// <summary>
        /// Creates a configuration from persistence lines.
        /// </summary>
        /// <param name="lines">Persistence lines.</param>
        /// <returns>The represented configuration.</returns>
        /// <exception cref="FormatException">The persistence encoding uses a format or version it cannot understand.</exception>
        public static HttpProtocolConfiguration FromPersistenceLines(string[] lines)
        {
            // Blank lines are removed first, so leading empty lines or trailing whitespace do not
            // move the version marker away from index 0.
            lines = lines.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
            if (lines.Length == 0)
            {
                throw new FormatException("Missing persistence version");
            }

            switch (lines[0])
            {
                case "1":
                    // The token directory is not persisted; it always comes from the current
                    // user's default on load.
                    return new HttpProtocolConfiguration(
                        JsonConvert.DeserializeObject<ConfigPersistence>(string.Join(Environment.NewLine,
                            lines.Skip(1)))?.Uri, DefaultPersistenceDirectoryForCurrentUser());
            }

            throw new FormatException("Unknown persistence version " + lines[0]);
        }
    }
}
