using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;

namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
	///<summary>Xml-based RuntimeConfiguration.</summary>
	public class XmlConfigFile : IConfigFile
    {
        #region Member Variables

        private XmlDocument _document;
        private readonly string _path;

        #endregion Member Variables

        private XmlNode RootNode
        {
            // RootNode is null for the internal constructor until _document is assigned; GetNode
            // dereferences it without a check.
            get { return _document != null && _document.DocumentElement != null ? _document.DocumentElement : null; }
        }

		/// <summary>
		/// Gets the file path to the config file.
		/// </summary>
        public string FilePath
        {
            get { return _path; }
        }

		/// <summary>
		/// Gets the file name of the config file without its directory.
		/// </summary>
        public string FileName
        {
            get { return Path.GetFileName(_path); }
        }

		/// <summary>
		/// Returns the document as a text representation
		/// </summary>
		/// <returns>Text representation of the file</returns>
		public string GetAsText()
		{
			return _document.OuterXml;
		}

		///<summary>Initializes a new instance of the XmlConfigFile class.</summary>
		///<param name="stream">Contains a stream to read the XML file from</param>
		public XmlConfigFile(Stream stream)
		{
			Load(stream);
		}

        ///<summary>Initializes a new instance of the XmlConfigFile class.</summary>
        ///<param name="configFile">Contains a ConfigFile, which is the XML filename.</param>
		public XmlConfigFile(string configFile)
		{
			// The Uri round trip accepts both plain paths and file: URIs and turns them into a
			// local path.
			Uri configUri;
			if (Uri.TryCreate(configFile, UriKind.Absolute, out configUri))
				configFile = configUri.LocalPath;
			using (var fs = File.OpenRead(configFile))
				Load(fs);

			// The stream-based and XML-string instances never set _path, so FilePath and FileName
			// are null for them.
			_path = Path.GetFullPath(configFile);
		}
		
		internal XmlConfigFile()
		{
		}

		private void Load(Stream stream)
		{
			_document = new XmlDocument();
            using (var reader = XmlReader.Create(stream))
                _document.Load(reader);
		}
		
        /// <summary>
        /// This method gets an XmlDocument and finds the node according to the child node name.
        /// </summary>
        /// <param name="path">The path to the node</param>
        /// <returns>The xml node if found; otherwise null.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode")]
        public XmlNode GetNode(string path)
		{
			// XPath is tried first. Only when it finds nothing does the last segment fall back to
			// an id, key or name lookup under its parent.
			return RootNode.SelectSingleNode(path) ?? TryGetNamedLastNode(path);
		}
		
        /// <summary>
        /// Method to return the section of the RuntimeconfigurationData.Data file being requested.
        /// </summary>
        /// <param name="path">The path to the entry</param>
        /// <returns>The entry under that path, if exists; else a null.</returns>
		public string GetEntry(string path)
		{
			var xmlSchema = GetNode(path);
			return xmlSchema != null ? xmlSchema.OuterXml : null;
		}

        /// <summary>
        /// Method to return the subsection specified by sectionName as a separate RuntimeConfigurationData object
        /// </summary>
        /// <param name="path">The path to the subsection</param>
        /// <returns>The subsection as an IConfigFile object.</returns>
        /// <exception cref="ConfigurationException">Thrown if the specified section could not be found</exception>
        public IConfigFile GetSubsectionAsConfigFile(string path)
        {
            var section = GetNode(path);
            if (section == null)
                throw new ConfigurationException(ConfigurationExceptionType.ConfigurationNotFound, "Could not find the section '" + path + "'");
            return CreateFromXml(section.OuterXml);
        }
		
        private XmlNode TryGetNamedLastNode(string path)
		{
			// Path helpers split the XPath on '/'. On Windows GetDirectoryName returns
			// backslashes, which are turned back into '/'. For "a/b/foo", parent "a/b" and item
			// "foo".
			var itemName = Path.GetFileName(path);
			var parentPath = Path.GetDirectoryName(path);

			if (string.IsNullOrEmpty(parentPath) ||
				string.IsNullOrEmpty(itemName))
				return null;

			parentPath = parentPath.Replace('\\', '/');
			var parentNode = RootNode.SelectSingleNode(parentPath);
			if (parentNode == null)
				return null;

			foreach (XmlNode node in parentNode.ChildNodes)
			{
				if (node.Attributes == null)
					continue;

				// The attributes are checked in the order id, key, name for each child in document
				// order, so the first child with any match wins. Matching ignores case.
				if (CheckAttributeForMatchingValue(node.Attributes["id"], itemName))
					return node;

				if (CheckAttributeForMatchingValue(node.Attributes["key"], itemName))
					return node;

				if (CheckAttributeForMatchingValue(node.Attributes["name"], itemName))
					return node;
			}

			return null;
		}
		
        private static bool CheckAttributeForMatchingValue(XmlAttribute idAttribute, string namedElement)
		{
			return idAttribute != null && idAttribute.Value.Equals(namedElement, StringComparison.OrdinalIgnoreCase);
		}

		///<summary>Creates and initializes a XmlConfigFile from an xml formated string.</summary>
		public static XmlConfigFile CreateFromXml(string xml)
		{
            var config = new XmlConfigFile { _document = new XmlDocument() };
			// The XML is parsed as a new document, so the extracted node becomes the root element
			// of the subsection.
			config._document.Load(XmlReader.Create(new StringReader(xml)));
			return config;
		}
    }
}
