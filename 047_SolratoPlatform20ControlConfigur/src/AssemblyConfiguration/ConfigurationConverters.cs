using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    /// <summary>
    /// This class extends the convertertables and handles the Conversion of the xml-file configs
    /// </summary>
    public static class ConfigurationConverters
    {
        /// <summary>
        /// Add a set of converters to the converter tables
        /// </summary>
        public static void AddConverters(TwoWayConverterTable<string> converters)
        {
            if (converters == null)
            {
                return;
            }

            // The table keeps one converter collection per target type, so each type registered
            // here gets its own entry.
            converters.Converters.Add(XmlSectionToNameValueCollection);

            converters.Converters.Add(CreateXmlNodeFromString);
            converters.Converters.Add(GetStringValueFromXmlString);

            converters.Converters.Add(GetLongValueFromXmlString);
            converters.Converters.Add(GetIntValueFromXmlString);
            converters.Converters.Add(GetShortValueFromXmlString);
            converters.Converters.Add(GetByteValueFromXmlString);

            converters.Converters.Add(GetFloatValueFromXmlString);
            converters.Converters.Add(GetDoubleValueFromXmlString);

            converters.Converters.Add(GetCharValueFromXmlString);

            converters.Converters.Add(GetConfigFileFromXml);

            converters.Converters.Add(GetBoolValueFromXmlString);
        }

        private static bool GetBoolValueFromXmlString(string xml)
        {
            // Relies on the string converter, so both <x>true</x> and <x value="true"/> parse.
            return bool.Parse(GetStringValueFromXmlString(xml));
        }

        /// <summary>
        /// Converts the xmlfileconfig to an MemoryStream
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>Memorystream for Inputoutputstream</returns>
        public static TypedConfigFile GetConfigFileFromXml(string xml)
        {
            // The stream is disposed when the method returns, so AssemblyConfig must read it fully
            // in its constructor.
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                return new AssemblyConfig(stream);
            }
        }

        /// <summary>
        /// Converts the xmlfileconfig to an Namevalue Collection
        /// </summary>
        /// <returns>Namevaluecollection</returns>
        public static NameValueCollection XmlSectionToNameValueCollection(string xml)
        {
            XmlNode xmlNode = CreateXmlNodeFromString(xml);

            NameValueCollection attributes = new NameValueCollection();
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                // Only direct children with both key and value attributes are kept. A repeated key
                // gives several values under that key.
                if ((node.Attributes != null) && (node.Attributes["key"] != null) && (node.Attributes["value"] != null))
                {
                    attributes.Add(node.Attributes["key"].Value, node.Attributes["value"].Value);
                }
            }

            return attributes;
        }

        /// <summary>
        /// Converts the xmlfileconfig to an String
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>returns value as string</returns>
        public static string GetStringValueFromXmlString(string xml)
        {
            XmlNode xmlNode = CreateXmlNodeFromString(xml);

            // A node whose only child is text or CDATA returns that text without surrounding
            // markup.
            if (xmlNode.ChildNodes.Count == 1)
            {
                XmlNode childNode = xmlNode.ChildNodes[0];

                if ((childNode.NodeType == XmlNodeType.Text) || (childNode.NodeType == XmlNodeType.CDATA))
                {
                    return childNode.Value;
                }
            }

            switch (xmlNode.NodeType)
            {
                case XmlNodeType.Attribute:
                case XmlNodeType.Text:
                case XmlNodeType.CDATA:
                    return xmlNode.Value;
            }

            // Nodes holding elements return their whole XML, including the outer element.
            if (xmlNode.HasChildNodes)
            {
                return xmlNode.OuterXml;
            }

            // An empty element falls back to its value attribute, and without one to InnerText,
            // which is empty.
            if ((xmlNode.Attributes == null) || (xmlNode.Attributes["value"] == null))
            {
                return xmlNode.InnerText;
            }

            return xmlNode.Attributes["value"].Value;
        }

        /// <summary>
        /// Converts the xmlfileconfig to an Long
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>value as Long</returns>
        public static long GetLongValueFromXmlString(string xml)
        {
            // The invariant culture keeps decimal points and signs independent of the machine's
            // locale. Values out of range throw OverflowException.
            return long.Parse(GetStringValueFromXmlString(xml), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the xmlfileconfig to an Int
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>value as Int</returns>
        public static int GetIntValueFromXmlString(string xml)
        {
            return int.Parse(GetStringValueFromXmlString(xml), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the xmlfileconfig to an Short
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>value as Short</returns>
        public static short GetShortValueFromXmlString(string xml)
        {
            return short.Parse(GetStringValueFromXmlString(xml), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the xmlfileconfig to an Byte
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>value as Byte</returns>
        public static byte GetByteValueFromXmlString(string xml)
        {
            return byte.Parse(GetStringValueFromXmlString(xml), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the xmlfileconfig to an Float
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>value as Float</returns>
        public static float GetFloatValueFromXmlString(string xml)
        {
            // With the invariant culture "1.5" reads as 1.5 even on systems that use a decimal
            // comma.
            return float.Parse(GetStringValueFromXmlString(xml), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the xmlfileconfig to an Double
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>value as Double</returns>
        public static double GetDoubleValueFromXmlString(string xml)
        {
            return double.Parse(GetStringValueFromXmlString(xml), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts an xml string into an char
        /// </summary>
        /// <param name="xml">xmlfile</param>
        /// <returns>Value as Char</returns>
        public static char GetCharValueFromXmlString(string xml)
        {
            string value = GetStringValueFromXmlString(xml);

            // For example "A" gives 'A'. An empty or multi-character value throws.
            if (value.Length == 1)
            {
                return value[0];
            }

            throw new ConfigurationException(ConfigurationExceptionType.InvalidSectionFormat);
        }

        /// <summary>
        /// Creates XmlNode from an string
        /// </summary>
        /// <returns>returns the xmlNode</returns>
        public static XmlNode CreateXmlNodeFromString(string xml)
        {
            XmlDocument xmlDocument = new XmlDocument();

            // Only the root element is returned; an XML declaration or comments before it are
            // dropped.
            xmlDocument.Load(XmlReader.Create(new StringReader(xml)));
            return xmlDocument.DocumentElement;
        }
    }
}
