using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Solrato.Platform20.Common.Collections
{
    /// <summary>
    /// Dictionary that has 2 levels
    /// It is sectioned. After import you get a Dictionary with Dictionary's holding the data.
    /// The formats that are accepted are XML and INI
    /// </summary>
    /// <remarks>The Setting from LIS are stored with this
    /// If the data was not convertible to sections, the 'FailedReadData' section holds the data.</remarks>
    public class SerializableSectionStringDictionary : Dictionary<string, Dictionary<string, string>>
    {
        private const string DefaultSectionname = "Default";
        public const string FailedReadData = "Failed to read data";

        /// <summary>
        /// Intialize
        /// </summary>
        /// <param name="comparer">Key comparer, keys and sectionnames are both strings</param>
        public SerializableSectionStringDictionary(IEqualityComparer<string> comparer)
            : base(comparer)
        {
        }

        /// <summary>
        /// Default constructor, initializes comparer to StringComparer.OrdinalIgnoreCase
        /// </summary>
        public SerializableSectionStringDictionary()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Initialize from ini or xml data
        /// </summary>
        /// <param name="dictionaryData">Readable data, ini or xml</param>
        /// <param name="comparer">Key comparer (keys and section names are both strings)</param>
        public SerializableSectionStringDictionary(string dictionaryData, IEqualityComparer<string> comparer)
            : this(comparer)
        {
            // Null, empty or whitespace-only data leaves the dictionary with no sections at all,
            // not even the default one.
            if (string.IsNullOrWhiteSpace(dictionaryData))
            {
                return;
            }

            //import data
            string xmlPattern = "<dictionary>";
            // Key and value are trimmed and both must be non-empty, so a line like "Key=" is
            // ignored.
            var iniKeyValue = new Regex(@"^\s*(?<key>.+?)\s*\=\s*(?<value>.+?)\s*$", RegexOptions.Compiled);
            // Used only to detect INI content; a single "key=value" or "[section]" line anywhere
            // is enough.
            var iniPattern = new Regex(@"^\s*((.+)\s*\=\s*(.+?))|(\[.+\])\s*$", RegexOptions.Multiline | RegexOptions.Compiled);

            Dictionary<string, string> currentSection = new Dictionary<string, string>(Comparer); //default
            // Holds the values that come before any section header; it is removed at the end if
            // nothing landed in it.
            Add(DefaultSectionname, currentSection); //needed to handle lines without section

            // Plain substring test, so the XML root must be written exactly as "<dictionary>" (no
            // attributes, no other case) to be detected.
            if (Regex.IsMatch(dictionaryData, xmlPattern)) //xml
            {
                // DTDs are prohibited and no resolver is set, so DOCTYPE declarations cause a load
                // failure instead of being processed.
                XElement xElement = XElement.Load(XmlReader.Create(new StringReader(dictionaryData), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }));
                IEnumerable<XElement> dictionaries = xElement.Elements();
                foreach (XElement dictionaryXml in dictionaries)
                {
                    // An element with children is a section; a leaf element at top level is a
                    // value in the default section.
                    if (dictionaryXml.HasElements) //section element
                    {
                        string sectionName = XmlConvert.DecodeName(dictionaryXml.Name.LocalName) ?? "null";

                        // A repeated section element merges into the existing section instead of
                        // replacing it.
                        if (ContainsKey(sectionName))
                        {
                            currentSection = this[sectionName];
                        }
                        else
                        {
                            currentSection = new Dictionary<string, string>(Comparer);
                            Add(sectionName, currentSection);
                        }

                        IEnumerable<XElement> valueElements = dictionaryXml.Elements();
                        foreach (var valueElement in valueElements)
                        {
                            string keyName = XmlConvert.DecodeName(valueElement.Name.LocalName);
                            // Add throws on a duplicate key within one section, including keys
                            // repeated across merged section elements.
                            currentSection.Add(keyName, valueElement.Value);
                        }
                    }
                    else //value element
                    {
                        //preventing from adding in the DefautzlSection the old Mod and Def tags which are no longer existing in 2.0
                        if (string.IsNullOrEmpty(dictionaryXml.Value))
                        {
                            continue;
                        }

                        currentSection = this[DefaultSectionname];
                        // Unlike section values, this name is not passed through
                        // XmlConvert.DecodeName, so encoded characters stay escaped.
                        currentSection.Add(dictionaryXml.Name.LocalName, dictionaryXml.Value);
                    }
                }
            }
            else if (iniPattern.IsMatch(dictionaryData)) //ini
            {
                // Splits on LF only; a trailing CR from CRLF text is removed later by the trimming
                // in the key/value pattern.
                string[] lines = Regex.Split(dictionaryData, "\\n+");
                var iniSection = new Regex(@"\[(?<section>.+)\]", RegexOptions.Compiled);
                string section;
                Match match;

                foreach (string line in lines)
                {
                    // The section pattern is not anchored, so any line containing "[...]" is taken
                    // as a section header, even a key=value line.
                    match = iniSection.Match(line);
                    if (match.Success)
                    {
                        section = match.Groups["section"].Value;
                        if (ContainsKey(section))
                        {
                            currentSection = this[section];
                        }
                        else
                        {
                            currentSection = new Dictionary<string, string>(Comparer);
                            Add(section, currentSection);
                        }
                    }
                    else
                    {
                        match = iniKeyValue.Match(line);
                        if (match.Success)
                        {
                            // Duplicate keys within one section throw, the same as in the XML
                            // path.
                            currentSection.Add(match.Groups["key"].Value, match.Groups["value"].Value);
                        }
                    }
                }
            }
            else
            {
                // Unrecognised content gives a single marker section that holds the original data.
                Add(FailedReadData, new Dictionary<string, string>(Comparer) { { FailedReadData, dictionaryData } });
            }

            // Remove Default section when is empty
            if (ContainsKey(DefaultSectionname) && TryGetValue(DefaultSectionname, out Dictionary<string, string> value) &&
                value.Count == 0)
            {
                Remove(DefaultSectionname);
            }
        }

        /// <inheritdoc cref="SerializableSectionStringDictionary(string, IEqualityComparer{string})" />
        public SerializableSectionStringDictionary(string dictionaryData)
            : this(dictionaryData, StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// A null or empty section name writes to the default section, which is created on demand.
        /// </summary>
        public void AddOrReplace(string section, string key, string value)
        {
            if (string.IsNullOrEmpty(section))
            {
                section = DefaultSectionname;
            }

            if (!TryGetValue(section, out Dictionary<string, string> currentSection))
            {
                currentSection = new Dictionary<string, string>(Comparer);
                Add(section, currentSection);
            }
            currentSection[key] = value;
        }

        /// <summary>
        /// Returns null when the section or the key is missing; a null section or key is never
        /// looked up.
        /// </summary>
        public string GetValue(string section, string key)
        {
            if (string.IsNullOrEmpty(section))
            {
                section = DefaultSectionname;
            }

            if (ContainsKey(section) && this[section].ContainsKey(key))
            {
                return this[section][key];
            }

            return null;
        }

        /// <summary>
        /// Get the value from the given section
        /// Input key example: "MethodName" or "[Settings]MethodName".
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetValue(string key)
        {
            //if no section is given: return value of default section
            var getSectionAndKey = new Regex(@"^\s*(\[(?<section>.+?)\])?\s*(?<key>.+?)\s*$", RegexOptions.Compiled);
            var match = getSectionAndKey.Match(key);
            if (match.Success)
            {
                // With no "[...]" prefix the section group is empty, so the lookup goes to the
                // default section.
                return GetValue(match.Groups["section"].Value, match.Groups["key"].Value);
            }
            return null;
        }

        /// <summary>
        /// Serialize to xml string - loses comments.
        /// Call onto deserialized object.
        /// </summary>
        /// <returns>Serialized data</returns>
        public string ToXml()
        {
            var dictionary = new XElement("dictionary");
            XElement sectionElement;

            foreach (var section in this)
            {
                // Section and key names are encoded so that names such as "My Key" become valid
                // XML element names; the constructor decodes them again.
                sectionElement = new XElement(XmlConvert.EncodeName(section.Key));
                dictionary.Add(sectionElement);
                foreach (var key in section.Value)
                {
                    string encodedKey = XmlConvert.EncodeName(key.Key);
                    sectionElement.Add(new XElement(encodedKey, key.Value));
                }
            }

            return dictionary.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Serialize back to string follow .Ini conventions - loses comments
        /// Following the convention that key and values are not allowed to contain newlines. 
        /// </summary>
        /// <returns>Serialized data</returns>
        public string ToIni()
        {
            var iniString = new StringBuilder();
            foreach (var section in this)
            {
                // Skip writing First Section if does not contain any keys
                if (Comparer.Equals(section.Key, DefaultSectionname) && section.Value.Count == 0)
                    continue;

                iniString.Append('[');
                iniString.Append(section.Key);
                iniString.AppendLine("]");
                foreach (var key in section.Value)
                {
                    iniString.Append(key.Key);
                    iniString.Append('=');
                    // Values are written as they are, so a value that contains a newline will not
                    // read back as one value.
                    iniString.AppendLine(key.Value);
                }
            }

            return iniString.ToString();
        }

        /// <summary>
        /// Returns a new SerializableSectionStringDictionary excluding the given section
        /// </summary>
        /// <param name="removeSections">Section array to be removed</param>
        /// <returns>New SerializableSectionStringDictionary</returns>
        public SerializableSectionStringDictionary ExcludeSections(string[] removeSections)
        {
            var exclusionDictionary = new SerializableSectionStringDictionary(Comparer);
            foreach (var section in this)
            {
                if (!removeSections.Contains(section.Key, Comparer))
                {
                    // The inner section dictionaries are shared with this instance, not copied;
                    // use Clone for an independent copy.
                    exclusionDictionary.Add(section.Key, section.Value);
                }
            }
            return exclusionDictionary;
        }

        /// <summary>
        /// Returns a new SerializableSectionStringDictionary excluding the given section
        /// </summary>
        /// <param name="removeSection">Section to be removed</param>
        /// <returns>New SerializableSectionStringDictionary</returns>
        public SerializableSectionStringDictionary ExcludeSection(string removeSection)
        {
            return ExcludeSections(new[] { removeSection });
        }

        /// <summary>
        /// Deep copy.
        /// </summary>
        /// <returns>Copy of this object.</returns>
        public SerializableSectionStringDictionary Clone()
        {
            var copy = new SerializableSectionStringDictionary(Comparer);
            foreach (var section in this)
            {
                var sectionCopy = new Dictionary<string, string>(Comparer);
                copy.Add(section.Key, sectionCopy);
                foreach (var key in section.Value)
                {
                    sectionCopy.Add(key.Key, key.Value);
                }
            }

            return copy;
        }
    }
}
