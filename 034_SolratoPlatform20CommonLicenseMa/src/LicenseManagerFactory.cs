/*
 * Builds license managers from license.config, an XML file whose root element carries the server
 * or license-file location as its first attribute and whose child elements list the selected
 * features. The application path gives a CheckedOutLicenseManager loaded from the file, or a
 * NullLicenseManager when the file is missing. The logon path reads, repairs and saves the file,
 * or starts a new in-memory document for a given server name. Every real manager clears two FLEXlm
 * registry values first and gets a GateKeeper whose license type comes from whether the server
 * string names an existing file or directory.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Solrato.Platform20.Common.LicenseManager.LicenseManagerEmulation;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ProgramData;
using Microsoft.Win32;
using Common.GateKeeper;
using Common.GateKeeper.Enums;

namespace Solrato.Platform20.Common.LicenseManager {
    public class LicenseManagerFactory : ILicenseManagerFactory {

        private static ILogger Logger { get; } = LogManager.GetLogger<LicenseManagerFactory>();

        public static string LicenseConfigFileLocation => Folders.Solrato("license.config");

        /// <summary>
        /// When a subclass sets this to true, both factory paths return the emulator's mock and
        /// skip the file and registry work entirely.
        /// </summary>
        protected bool MockedLicenseServer { get; set; } = false;

        private readonly IFeatureToLicenseConverter _licenseConverter;

        /// <summary>
        /// Passed to LogonLicenseManager, where it becomes IsAllowedToEditLicenseSettings.
        /// </summary>
        private readonly bool _firstInstance;

        public LicenseManagerFactory(IFeatureToLicenseConverter licenseConverter) : this(licenseConverter, firstInstance: false) { }

        public LicenseManagerFactory(IFeatureToLicenseConverter licenseConverter, bool firstInstance) {
            _firstInstance = firstInstance;
            _licenseConverter = licenseConverter;
        }

        public IApplicationLicenseManager CreateApplicationLicenseManager() {

            if (MockedLicenseServer) {
                return LicenseManagerEmulator.CreateLicenseManagerMock();
            }

            // Without a config file there is nothing to check out, so the caller gets a manager
            // that reports no licenses.
            if (!File.Exists(LicenseConfigFileLocation)) {
                return new NullLicenseManager();
            }

            XmlDocument config;
            string serverName;
            try {
                // LoadConfigFile already wraps XmlException, so the message here ends up with both
                // the license-specific text and the inner corrupt-file text.
                config = LoadConfigFile(LicenseConfigFileLocation);} 
            catch (XmlException e){
                throw new XmlException(string.Format(CultureInfo.CurrentCulture, "License configuration file is corrupt, please contact service.{0}{1}", Environment.NewLine, e.Message));}
            
            if (config.DocumentElement == null) {
                throw new ConfigurationErrorsException("No configuration in file. " + LicenseConfigFileLocation);}
            
            // The server name is the first attribute of the document's first child, which is the
            // server attribute that CreateNewConfigFile writes on the Licenses root.
            serverName = config.FirstChild.Attributes?[0].Value;
            // The two cached license-file values are removed from the registry before the
            // GateKeeper is created for the configured server.
            ClearMacroVisionCashe();
            // The claimed features always begin with the base package, followed by whatever
            // features the file lists.
            return new CheckedOutLicenseManager(new GateKeeper(LicenseTypeFromSource(serverName), serverName), serverName, _licenseConverter, GetClaimedFeatures(config));

        }

        public ILogonLicenseManager CreateLogonLicenseManager() {
            return MockedLicenseServer ? LicenseManagerEmulator.CreateLicenseManagerMock() : InitializeWithNameFromConfiguration();
        }

        public ILogonLicenseManager CreateLogonLicenseManager(string serverName) {
            return MockedLicenseServer ? LicenseManagerEmulator.CreateLicenseManagerMock() : InitializeWithNameFromCreator(serverName);
        }

        /// <summary>
        /// Unlike the application path, a missing or unparsable file is replaced here by an empty
        /// config with an empty server name. The result is written back to disk before the manager
        /// is built.
        /// </summary>
        private ILogonLicenseManager InitializeWithNameFromConfiguration() {
            var config = ExtractConfiguration();
            var serverName = config.FirstChild.Attributes?[0].Value;

            return CreateLicenseManager(serverName, config);
        }

        /// <summary>
        /// The new document is not saved here. LogonLicenseManager writes it to
        /// LicenseConfigFileLocation when SaveConfig is called.
        /// </summary>
        private ILogonLicenseManager InitializeWithNameFromCreator(string serverName) {
            var config = CreateNewConfigFile(serverName);

            return CreateLicenseManager(serverName, config);
        }

        private ILogonLicenseManager CreateLicenseManager(string serverName, XmlDocument config) {
            ClearMacroVisionCashe();
            return new LogonLicenseManager(new GateKeeper(LicenseTypeFromSource(serverName), serverName), serverName, _licenseConverter, config, LicenseConfigFileLocation, _firstInstance);
        }

        /// <summary>
        /// An existing file or directory path counts as License_File. Anything else counts as
        /// License_Server. That includes a null source, where FileInfo throws and the empty catch
        /// swallows it, and a host name that is not an existing path.
        /// </summary>
        internal static ENLicenseType LicenseTypeFromSource(string source) {
            try {
                if (new FileInfo(source).Exists) {
                    return ENLicenseType.License_File;
                }
                if (new DirectoryInfo(source).Exists) {
                    return ENLicenseType.License_File;
                }
           }
            catch {
            }

            return ENLicenseType.License_Server; 
        }

        private static void ClearMacroVisionCashe() {
            ClearMacroVisionCashe(Registry.CurrentUser);
            ClearMacroVisionCashe(Registry.LocalMachine);
        }

        /// <summary>
        /// Runs once per hive. A missing key or a key with no values returns early. Only the two
        /// named values are deleted, compared case-insensitively. A failed delete is logged at Info
        /// and the loop goes on with the next value. A failure to open or enumerate the key is
        /// logged and ignored.
        /// </summary>
        private static void ClearMacroVisionCashe(RegistryKey hive) {
            try {
                var licenseKey = hive.OpenSubKey(@"SOFTWARE\FLEXlm License Manager", writable: true);
                
                if (licenseKey == null || licenseKey.ValueCount < 1) {
                    return;
                }

                var valueNames = licenseKey.GetValueNames();
                foreach (var vn in valueNames) {
                    try {
                        if ("NORROTIX_LICENSE_FILE".Equals(vn, StringComparison.OrdinalIgnoreCase) 
                            || "BIOPHARM_LICENSE_FILE".Equals(vn, StringComparison.OrdinalIgnoreCase)) {
                            licenseKey.DeleteValue(vn);
                        }
                    }
                    catch (Exception) {
                        Logger.Info("Failed to clear License server cache. Could not delete existing value.");
                    }
                }
            }
            catch (Exception) {
                Logger.Info("Failed to fully clear License server cache. Could not open registry key or was not allowed to enumerate values.");
            }
        }

        /// <summary>
        /// An XmlException, which is already rewrapped by LoadConfigFile, leads to a fresh config
        /// instead of an error. Other load exceptions propagate. The document is always saved back.
        /// </summary>
        private static XmlDocument ExtractConfiguration() {
            XmlDocument config;
            if (File.Exists(LicenseConfigFileLocation)) {
                try {
                    config = LoadConfigFile(LicenseConfigFileLocation);
                }
                catch (XmlException) {
                    config = RecreateConfigFile();
                }
            }
            else {
                config = RecreateConfigFile();
            }
            
            try {
                config.Save(LicenseConfigFileLocation);
            }
            catch (Exception e) {
                // The save failure goes to the console and is then rethrown, so a logon manager is
                // never built on an unsaved config.
                Console.WriteLine(e);
                throw;
            }
            
            return config;
        }

        private static XmlDocument RecreateConfigFile() {
            // File.Delete does not throw when the file is already gone, so this also covers the
            // branch where no file existed.
            File.Delete(LicenseConfigFileLocation);
            return CreateNewConfigFile(serverName: "");
        }

        /// <summary>
        /// Rereads the file on every get. Features the converter cannot map to a License are
        /// dropped. A missing file surfaces as the load exception, because only XmlException is
        /// rewrapped.
        /// </summary>
        public IEnumerable<License> LicensesSelectedInConfig {
            get {
                var features = GetClaimedFeatures(LoadConfigFile(LicenseConfigFileLocation));
                return features.Select(f => _licenseConverter.Convert(f)).Where(l => l.HasValue).Select(l => l.Value);
            }
        }

        /// <summary>
        /// Each child of the root element is read positionally: the first attribute is the name and
        /// the second is the version, the order CreateFeatureXmlNode writes. A file entry with the
        /// base feature's name is skipped, so the base appears once. For example, a file listing
        /// the base and one extended feature yields two entries: base, then extended.
        /// </summary>
        private IEnumerable<LicenseManagerFeature> GetClaimedFeatures(XmlDocument config) {
            var features = new List<LicenseManagerFeature>();

            var baseFeature = _licenseConverter.Convert(License.BasePackage);
            features.Add(baseFeature);

            for (var node = config.FirstChild.FirstChild; node != null; node = node.NextSibling) {
                var feature = new LicenseManagerFeature {
                    FeatureName = node.Attributes?[0].Value,
                    FeatureVersion = node.Attributes?[1].Value
                };
                if (feature.FeatureName != baseFeature.FeatureName) {
                    features.Add(feature);
                }
            }

            return features;
        }

        /// <summary>
        /// Produces an unsaved document whose only node is the Licenses element with a server
        /// attribute. With no XML declaration, FirstChild is that root.
        /// </summary>
        private static XmlDocument CreateNewConfigFile(string serverName) {
            var config = new XmlDocument();
            var root = config.CreateElement("Licenses");
            var attribute = config.CreateAttribute("server");
            attribute.Value = serverName;
            root.Attributes.Append(attribute);

            config.AppendChild(root);
            return config;
        }

        /// <summary>
        /// Only XmlException is rewrapped with a service hint. A missing file or an I/O error
        /// passes through unchanged.
        /// </summary>
        private static XmlDocument LoadConfigFile(string configFileLocation) {
            try {
                var doc = new XmlDocument();
                doc.Load(configFileLocation);
                return doc;
            }
            catch (XmlException e){
                throw new XmlException(string.Format(CultureInfo.CurrentCulture, "Configuration file is corrupt, please contact service.{0}{1}", Environment.NewLine, e.Message));
            }
        }
    }
}
