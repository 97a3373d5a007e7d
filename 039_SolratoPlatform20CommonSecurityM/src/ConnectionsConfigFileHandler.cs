/*
 * Keeps an in-memory list of database connection settings backed by an XML file of "add" elements
 * under one root. The file is loaded once in the constructor and fully rewritten after each
 * change. When the file is missing, loading may first seed it from a "Solrato 8K" sibling path or
 * from a connections.config beside the executing assembly. Aliases are matched ordinally, and
 * AddOrUpdate replaces any entry with the same alias. Remove writes only when something was
 * removed, Clear always writes, and Persist writes the current list unchanged.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Linq;
    using Interfaces;
    using Models;
    using ProgramData;

    public class ConnectionsConfigFileHandler : IConnectionsConfigHandler
    {
        /// <summary>
        /// These names are used both for writing and for parsing, so renaming one makes existing
        /// files unreadable.
        /// </summary>
        public const string ProviderXmlAttributeName = "providerName";
        public const string ConnectionStringXmlAttributeName = "connectionString";
        public const string NameXmlAttributeName = "name";
        public const string AuthenticationTypeXmlAttributeName = "authenticationType";

        /// <summary>
        /// Inside this class it appears only in the parse error message; loading and saving use the
        /// constructor's path, which may be different.
        /// </summary>
        public static string ConfigFileLocation => Folders.Solrato("connections.config");

        /// <summary>
        /// Filled once; changes made to the file by others after construction are not seen, and
        /// they are overwritten by the next save.
        /// </summary>
        private readonly List<DatabaseConnectionSettings> _settings;

        private string FilePath { get; }

        public ConnectionsConfigFileHandler(string filePath)
        {
            FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
            // A file that is still missing after the fallbacks makes XDocument.Load throw
            // FileNotFoundException, which is not wrapped.
            _settings = ConnectionsFromFile(filePath);
        }

        public void AddOrUpdate(DatabaseConnectionSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // Removing before adding makes this an upsert, and the updated entry moves to the end
            // of the list and of the file.
            _settings.RemoveAll(s => string.Equals(settings.Alias, s.Alias, StringComparison.Ordinal));
            _settings.Add(settings);

            SaveToFile();
        }

        public void Remove(string connectionAlias)
        {
            if (connectionAlias == null)
            {
                throw new ArgumentNullException(nameof(connectionAlias));
            }

            // RemoveAll returns the number removed, so an unknown alias causes no write.
            if (_settings.RemoveAll(s => string.Equals(connectionAlias, s.Alias, StringComparison.Ordinal)) > 0)
            {
                SaveToFile();
            }
        }

        public bool SettingExists(string connectionAlias)
        {
            return _settings.Any(s => string.Equals(connectionAlias, s.Alias, StringComparison.Ordinal));
        }

        public DatabaseConnectionSettings GetSetting(string alias)
        {
            // Returns the first match, or null when no alias matches.
            return _settings.FirstOrDefault(s => s.Alias.Equals(alias, StringComparison.Ordinal));
        }

        /// <summary>
        /// This is the live list, not a copy, so callers see later changes.
        /// </summary>
        public IEnumerable<DatabaseConnectionSettings> AllSettings => _settings;

        public void Clear()
        {
            _settings.Clear();
            SaveToFile();
        }

        public void Persist()
        {
            SaveToFile();
        }

        private void SaveToFile()
        {
            // The document is rebuilt from scratch, so other content of the original file, such as
            // extra elements or XML comments, is dropped on the first save.
            var xDoc = new XmlDocument();
            xDoc.AppendChild(xDoc.CreateElement("connectionStrings"));
            try
            {
                foreach (var setting in _settings)
                {
                    // DocumentElement is the root appended just above, so the null-conditional
                    // never skips an entry here.
                    xDoc.DocumentElement?.AppendChild(CreateNewXmlNode(xDoc, setting));
                }

                // Save overwrites FilePath; IO failures such as a missing folder are not
                // XmlException and pass through unwrapped.
                xDoc.Save(FilePath);
            }
            catch (XmlException e)
            {
                throw new XmlException(@"Failed to convert connection settings to a persistent format.", e);
            }
        }

        private static List<DatabaseConnectionSettings> ConnectionsFromFile(string location)
        {
            // The fallbacks are tried in order: the "Solrato 8K" folder first, then a
            // connections.config next to the assembly. Each copy is made only when the target is
            // missing, so an existing file is never replaced.
            if (!File.Exists(location))
            {
                // Prepare updated location in case user opens outdated application and we have a previous config file in program data folder
                var location8k = location.Replace(@"ExampleVendor\Solrato\", @"ExampleVendor\Solrato 8K\");
                // Replace changes only paths containing ExampleVendor\Solrato\; otherwise
                // location8k equals location, which was just found missing, so this branch is
                // skipped.
                if (File.Exists(location8k))
                {
                    // Backwards compatibility in case user upgrades to a version which uses the 8K program data folder
                    // The user might also open an older version of the software located in the previous folder where we also save the updated config file
                    File.Copy(location8k, location);
                }
                else
                {
                    // Fall back to a connections.config file next to the executable
                    var exeDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // When no fallback file exists, nothing is copied and the Load below fails.
                    if (exeDirectory != null)
                    {
                        var exeConfigFile = Path.Combine(exeDirectory, "connections.config");
                        if (File.Exists(exeConfigFile))
                        {
                            // Copy the executables config file as this should work in for run on the localhost
                            File.Copy(exeConfigFile, location);
                        }
                    }
                }
            }

            try
            {
                var doc = XDocument.Load(location);

                if (doc.Root == null)
                {
                    throw new ConfigurationErrorsException(@"No connection strings in file. " + location);
                }

                // Only direct "add" children are read and the root's name is not checked, so any
                // root element is accepted.
                return doc.Root
                    .Elements("add")
                    .Select(ParseSettingFromXml)
                    .ToList();
            }
            catch (XmlException e)
            {
                // Only the inner message is kept, not the original exception object.
                throw new XmlException(string.Format(CultureInfo.CurrentCulture, @"Configuration file is corrupt, please contact service.{0}{1}", Environment.NewLine, e.Message));
            }
        }

        private static XmlNode CreateNewXmlNode(XmlDocument document, DatabaseConnectionSettings setting)
        {

            var connection = document.CreateElement(@"add");

            var connectionNameAttribute = document.CreateAttribute(NameXmlAttributeName);
            // Formatting with "{0}" turns a null alias into an empty string.
            connectionNameAttribute.Value = string.Format(CultureInfo.CurrentCulture, @"{0}", setting.Alias);

            var connectionStringAttribute = document.CreateAttribute(ConnectionStringXmlAttributeName);
            connectionStringAttribute.Value = setting.ConnectionString;

            var providerAttribute = document.CreateAttribute(ProviderXmlAttributeName);
            providerAttribute.Value = setting.ProviderName;

            var connectionAuthenticationType = document.CreateAttribute(AuthenticationTypeXmlAttributeName);
            // Written as the enum member name, which ParseSettingFromXml reads back with
            // Enum.TryParse.
            connectionAuthenticationType.Value = setting.AuthenticationType.ToString();

            connection.Attributes.Append(connectionNameAttribute);
            connection.Attributes.Append(connectionStringAttribute);
            connection.Attributes.Append(providerAttribute);
            connection.Attributes.Append(connectionAuthenticationType);

            return connection;
        }

        private static DatabaseConnectionSettings ParseSettingFromXml(XElement e)
        {
            var authenticationTypeXmlAttribute = (string)e.Attribute(AuthenticationTypeXmlAttributeName);
            // Entries without the attribute are read as WindowsAuthentication.
            if (authenticationTypeXmlAttribute == null)
            {
                //this is needed to keep backward (R12) compatibility
                authenticationTypeXmlAttribute = DatabaseAuthenticationType.WindowsAuthentication.ToString();
            }

            var attribute = authenticationTypeXmlAttribute;
            // Enum.TryParse here is case-sensitive and also accepts numeric strings such as "1",
            // even when no member has that value.
            if (!Enum.TryParse(attribute, out DatabaseAuthenticationType authenticationType))
            {
                throw new ConfigurationErrorsException("Invalid database authentication type " + attribute + " found in " + ConfigFileLocation + ".");
            }

            // A missing providerName defaults to System.Data.SqlClient; a missing name or
            // connectionString is passed on as null.
            return DatabaseConnectionSettings.FromConnectionString(
                            (string)e.Attribute(NameXmlAttributeName),
                            (string)e.Attribute(ProviderXmlAttributeName) ?? "System.Data.SqlClient",
                            authenticationType,
                            (string)e.Attribute(ConnectionStringXmlAttributeName));
        }
    }
}
