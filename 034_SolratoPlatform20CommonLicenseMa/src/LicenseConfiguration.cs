/*
 * Holds a license server name and a set of requested licenses, and converts them to and from an
 * XML file. The file's root Licenses element carries a server attribute and one Feature child,
 * with name and version attributes, per license. Instances are immutable: the With/Without methods
 * build new ones through the constructor, which re-adds the base license and removes duplicates.
 * Writing omits the base license and reading drops it too, so only the constructor restores it.
 * FromFileOrDefaultOnError turns any load or parse failure into an empty server name with the base
 * license alone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Common.LicenseManager
{
    public sealed class LicenseConfiguration
    {
        public static string LicenseConfigFileLocation
            => Folders.Solrato(@"license.config");

        public LicenseConfiguration(
            string licenseServer,
            IEnumerable<SolratoLicense> requestedLicenses)
        {
            LicenseServer = licenseServer ?? throw new ArgumentNullException(nameof(licenseServer));
            // Appending Base before Distinct keeps the base license present exactly once; Distinct
            // relies on SolratoLicense equality, which compares features.
            Licenses = requestedLicenses?.Append(SolratoLicense.Base).Distinct().ToList()
                ?? throw new ArgumentNullException(nameof(requestedLicenses));
        }

        public string LicenseServer { get; }
        
        public IEnumerable<SolratoLicense> Licenses { get; }

        public LicenseConfiguration WithLicense(SolratoLicense license)
            => new LicenseConfiguration(LicenseServer, Licenses.Append(license));

        /// <summary>
        /// Removing Base has no lasting effect, because the new instance's constructor appends it
        /// again.
        /// </summary>
        public LicenseConfiguration WithoutLicense(SolratoLicense license)
            => new LicenseConfiguration(LicenseServer, Licenses.Except(new[] { license }));

        public LicenseConfiguration WithServer(string server)
            => new LicenseConfiguration(server, Licenses);

        public static bool WriteToFile(string fileName, LicenseConfiguration configuration)
        {
            var xmlDoc = new XmlDocument();

            var licensesNode = xmlDoc.CreateElement("Licenses");
            var serverAttribute = xmlDoc.CreateAttribute("server");
            serverAttribute.Value = configuration.LicenseServer;
            licensesNode.Attributes.Append(serverAttribute);
            xmlDoc.AppendChild(licensesNode);

            // The base license is implied and never written; reading restores it through the
            // constructor.
            var featureConfigurations = configuration.Licenses.Where(lic => lic != SolratoLicense.Base);

            foreach (var license in featureConfigurations)
            {
                licensesNode.AppendChild(CreateFeatureXmlNode(xmlDoc, license.FeatureId, license.Version));
            }

            // Save errors such as an unwritable path are logged and reported as false instead of
            // propagating.
            try
            {
                xmlDoc.Save(fileName);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to save license configuration.");
                Logger.Error(ex);

                return false;
            }

            return true;
        }

        private static ILogger Logger { get; }
            = LogManager.GetLogger<LicenseConfiguration>();

        public static LicenseConfiguration FromFileOrDefaultOnError(string fileName)
        {
            try
            {
                return FromFile(fileName);
            }
            catch
            {
                Logger.Warn($"License configuration file '{fileName}' did not exist or was corrupt. Default configuration used.");

                return new LicenseConfiguration("", Enumerable.Empty<SolratoLicense>());
            }
        }

        public static LicenseConfiguration FromFile(string fileName)
        {
            var xmlDoc = LoadConfigFile(fileName);

            var server = GetServerNameFromConfiguration(xmlDoc);
            var features = GetFeatures(xmlDoc);

            return new LicenseConfiguration(server, features);
        }

        private static IEnumerable<SolratoLicense> GetFeatures(XmlDocument config)
        {
            var licenses = new List<SolratoLicense>() { SolratoLicense.Base };

            // Walks the root element's children and stops at the first node without an attribute
            // collection, such as a text or comment node.
            for (var node = config.FirstChild.FirstChild; node != null && node.Attributes != null; node = node.NextSibling)
            {
                // Attributes are taken by position, the first as the feature name and the second
                // as the version, matching the order CreateFeatureXmlNode writes them. The version
                // plays no part in the match below.
                var feature = new LicenseManagerFeature(node.Attributes[0].Value, node.Attributes[1].Value);

                // Matches on FeatureId only; a name that no known license has yields null, which
                // is filtered out on return.
                licenses.Add(SolratoLicense.AllLicenses.FirstOrDefault(lic => lic.FeatureId == feature.FeatureName));
            }

            // Base is dropped here as well. For example, a file listing only SolratoInsightBase
            // gives an empty list, and the constructor re-adds the base license.
            return licenses.Where(lic => lic != null && lic != SolratoLicense.Base).ToList();
        }

        private static string GetServerNameFromConfiguration(XmlDocument config)
            => config.FirstChild.Attributes["server"].Value;

        private static XmlDocument LoadConfigFile(string configFileLocation)
        {
            try
            {
                var xmlDoc = new XmlDocument();

                using (XmlReader reader = XmlReader.Create(configFileLocation))
                {
                    xmlDoc.Load(reader);
                }

                return xmlDoc;
            }
            catch (XmlException e)
            {
                // Only XML parse errors are rewrapped with a service message; I/O errors such as a
                // missing file propagate unchanged.
                throw new XmlException(string.Format(
                    CultureInfo.CurrentCulture,
                    "Configuration file is corrupt, please contact service.{0}{1}",
                    Environment.NewLine, e.Message));
            }
        }

        private static XmlNode CreateFeatureXmlNode(XmlDocument document, string featureName, string featureVersion)
        {
            var featureNode = document.CreateElement("Feature");

            var nameAttribute = document.CreateAttribute("name");
            nameAttribute.Value = featureName;

            var versionAttribute = document.CreateAttribute("version");
            versionAttribute.Value = featureVersion;

            featureNode.Attributes.Append(nameAttribute);
            featureNode.Attributes.Append(versionAttribute);

            return featureNode;
        }
    }
}
