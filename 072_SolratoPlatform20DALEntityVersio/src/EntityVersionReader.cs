using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Common
{
    /// <summary>
    /// Class reading entity a version stored in the given XML document.
    /// </summary>
    public static class EntityVersionReader
    {
        /// <summary>
        /// Reads the entity version from the given XML.
        /// </summary>
        /// <param name="versionedEntityXmlString">String representation of the document containing the entities.</param>
        public static int ReadEntityVersionFromXml(string versionedEntityXmlString)
        {
            var document = XElement.Parse(versionedEntityXmlString);
            var documentNamespace = document.GetDefaultNamespace();
            // Any namespace not containing the CydaTra base falls back to the Platform 2.0 base,
            // so only that base is then tried.
            var versionNamespaceBase = documentNamespace.NamespaceName.Contains(EntityNamespaceVersionCommon.CydaTraNamespaceVersionBase)
                ? EntityNamespaceVersionCommon.CydaTraNamespaceVersionBase
                : EntityNamespaceVersionCommon.SolratoPlatform20NamespaceVersionBase;
            var regex = new Regex("^" + versionNamespaceBase + "(?<version>\\d+)/?");
            var match = regex.Match(documentNamespace.NamespaceName);
            if (match.Success)
            {
                // A digit run too long for an int throws OverflowException.
                return int.Parse(match.Result("${version}"), CultureInfo.InvariantCulture);
            }

            // Also reached when the root element has no default namespace.
            throw new InvalidDataException("The entity file version could not be read.");
        }
    }
}
