using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common;

using System.Globalization;
namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Structure in a .ini file, a [keyname]=value
    /// </summary>
    class IniSection
    {
        /// <summary>
        /// List of keys in the section in file order, includes []'s, not comments, and blank lines
        /// </summary>
        public List<IniKey> Keys
        {
            get { return _lines; }
        }

        public int Count()
        {
            return _lines.Count;
        }

        /// <summary>
        /// Name of the section from the []'s.  Blank for the first section.
        /// </summary>
        public string SectionName
        {
            get { return _section; }
            set { _section = value; }
        }

        /// <summary>
        /// names of keys that were never referenced.
        /// </summary>
        internal IEnumerable<string> UnusedKeys
        {
            // Nameless lines are included, so this can yield null names; TryGetFirstUnusedKey
            // skips them.
            get { return (from key in _lines where !key.HasBeenUsed select key.Name); }
        }

        private string _section;
        private List<IniKey> _lines = new List<IniKey>();
        private Dictionary<string, IniKey> _dictionary = new Dictionary<string, IniKey>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Constructor of empty Section, currently only used for the first partial section found (all) in a file.
        /// </summary>
        public IniSection()
        {
        }

        /// <summary>
        /// Constructs an init file.  The opening [] are optional (empty line means not used).
        /// However, it is worth checking for an opening section.  Comment lines are recognized.
        /// Reading stops when a second section is found.
        /// </summary>
        /// <param name="sectionData">Data of the ini file, separated by CrLf, Cr, or Lf</param>
        public IniSection(string sectionData)
        {
            // Blank lines are dropped; CR and LF are both treated as line breaks.
            foreach (string lineText in sectionData.Split(Common.CrLfArray, StringSplitOptions.RemoveEmptyEntries))
            {
                string line = lineText.Trim();
                if (!String.IsNullOrWhiteSpace(line))
                {
                    // Look for a section name
                    if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                    {
                        // Only the first header is read; parsing stops at a second header, and
                        // lines before the first header still count as keys.
                        if (_section != null)
                            return;
                        _section = line.Substring(1, line.Length - 2);
                    }
                    else if (!line.StartsWith(";", StringComparison.Ordinal))
                    {
                        // This parser drops empty pieces around '=', unlike AddKey, so "=x"
                        // becomes a nameless line rather than a key with an empty name.
                        var lineInfo = new IniKey(line);
                        _lines.Add(lineInfo);
                        if (lineInfo.Name != null)
                            _dictionary[lineInfo.Name] = lineInfo;
                    }
                }
            }
        }

        /// <summary>
        /// Add a key name and value to the section.
        /// </summary>
        /// <param name="keyName">Key name, null if just a line</param>
        /// <param name="value">Text valuable of the key, just a line if name is null.</param>
        public void AddKey(string keyName, string value)
        {
            var lineInfo = new IniKey(keyName, value);
            // The line is added before the duplicate check, so after the throw the duplicate stays
            // in Keys but not in the lookup.
            _lines.Add(lineInfo);
            if (keyName != null)
            {
                if (_dictionary.ContainsKey(keyName))
                {
                    throw new IniFileException(_section, string.Format(CultureInfo.InvariantCulture, "{0}={1}", keyName, value), "Key already defined in this section");
                }
                _dictionary.Add(keyName, lineInfo);
            }
        }

        /// <summary>
        /// Adds a key to the section, or replaces the value of an existing key of the same name.
        /// Only works on key names, not on strings.
        /// </summary>
        /// <param name="keyName">Non-null name</param>
        /// <param name="value">Not checked, but probably not null</param>
        public void AddOrReplaceKey(string keyName, string value)
        {
            IniKey oldKey;
            if (_dictionary.TryGetValue(keyName, out oldKey))
                _lines.Remove(oldKey);
            IniKey k = new IniKey(keyName, value);
            _lines.Add(k);
            _dictionary[keyName] = k;
        }

        /// <summary>
        /// Removes a key from the section, if it exists.  If the key string is not in the dictionary, does nothing.
        /// </summary>
        /// <param name="keyName">Key to remove</param>
        internal void RemoveKey(string keyName)
        {
            IniKey oldKey;
            if (_dictionary.TryGetValue(keyName, out oldKey))
            {
                _lines.Remove(oldKey);
                _dictionary.Remove(keyName);
            }
        }

        /// <summary>
        /// Gets the value of a line in the section, if the line exists.
        /// </summary>
        /// <param name="keyName">Name of the key to retrieve; case insensitive.</param>
        /// <param name="returnedValue">value of the key</param>
        /// <returns>True: key found, value set.  False: key not defined.</returns>
        public bool TryGetKeyValue(string keyName, out string returnedValue)
        {
            IniKey def;
            if (_dictionary.TryGetValue(keyName, out def))
            {
                returnedValue = def.Content;
                // Marks the key as used so CheckForUnusedKeys does not report it.
                def.HasBeenUsed = true;
                return true;
            }
            returnedValue = null;
            return false;
        }

        /// <summary>
        /// Gets a required integer with the key value.
        /// </summary>
        /// <param name="keyName">Key name; case insensitive.</param>
        /// <returns>Integer value of the key if found, else an exception.</returns>
        public int GetInt(string keyName)
        {
            int result;
            // Reading the key marks it used even when the value fails to parse, and a missing key
            // throws from GetString first.
            if (! int.TryParse(GetString(keyName), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result))
                throw new IniFileException(SectionName, keyName, "Expecting an integer value");
            return result;
        }

        /// <summary>
        /// Get a required string value.
        /// </summary>
        /// <param name="keyName">key name; case insensitve.</param>
        /// <returns>Value of the key, if else, and exception</returns>
        public string GetString(string keyName)
        {
            string result;
            if (!TryGetKeyValue(keyName, out result))
                throw new IniFileException(SectionName, keyName, "Missing key");
            return result;
        }

        /// <summary>
        /// Gets any key the wasn't used for the error message.
        /// Makes as much sense as any other key.
        /// </summary>
        /// <param name="badKey">Name of the first unused key, or empty if none.</param>
        /// <returns>True if an unused key was found.</returns>
        internal bool TryGetFirstUnusedKey(out string badKey)
        {
            badKey = "";
            foreach (var lineInfo in _lines)
            {
                if (!lineInfo.HasBeenUsed && !String.IsNullOrWhiteSpace(lineInfo.Name))
                {
                    badKey = lineInfo.Name;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the bool value of the key
        /// </summary>
        /// <param name="keyName">Key name, case insensitive</param>
        /// <param name="defaultValue">value if key not found</param>
        /// <returns>
        /// Bool of the specified key, or defaultValue if not found.
        /// </returns>
        internal bool GetBool(string keyName, bool defaultValue)
        {
            IniKey outKey;
            if (!_dictionary.TryGetValue(keyName, out outKey))
                return defaultValue;
            outKey.HasBeenUsed = true;

            string result = outKey.Content.Trim();
            // Recognises NO/FALSE/N/F and YES/TRUE/Y/T in any case, after trimming; any other
            // integer counts as true when it is not zero.
            if (result.Equals("NO", StringComparison.OrdinalIgnoreCase) || 
                result.Equals("FALSE", StringComparison.OrdinalIgnoreCase) ||
                result.Equals("N", StringComparison.OrdinalIgnoreCase) || 
                result.Equals("F", StringComparison.OrdinalIgnoreCase))
                return false;
            if(result.Equals("YES", StringComparison.OrdinalIgnoreCase) || 
                result.Equals("TRUE", StringComparison.OrdinalIgnoreCase)  || 
                result.Equals("Y", StringComparison.OrdinalIgnoreCase) || 
                result.Equals("T", StringComparison.OrdinalIgnoreCase) )
                return true;
            int n;
            if(int.TryParse(result, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                return n != 0;
            // Empty or unrecognised text throws instead of falling back to the default.
            throw new IniFileException(_section, keyName, outKey.Content, "Invalid boolean value");
        }

        internal float GetFloat(string keyName, float defaultValue)
        {
            IniKey outKey;
            if (!_dictionary.TryGetValue(keyName, out outKey))
                return defaultValue;
            outKey.HasBeenUsed = true;
            float result;
            // A missing key returns the default, but a present, invalid value throws; the content
            // is not trimmed before parsing.
            if (!float.TryParse(outKey.Content, NumberStyles.Float, CultureInfo.InvariantCulture, out  result))
                throw new IniFileException(_section, keyName, outKey.Content, "Invalid floating point value");
            return result;
        }

        /// <summary>
        /// Checks that all the keys in the section were used.
        /// An exception occurs if an unused key is found.
        /// Using key are ones that had an attempt to retrieve 
        /// the key value to see if it existed, even if the retrieval
        /// failed.
        /// </summary>
        internal void CheckForUnusedKeys()
        {
            string badKey;
            // Only the first unused key is reported; sections are expected to have all their keys
            // read before this check.
            if (TryGetFirstUnusedKey(out badKey))
                throw new IniFileException(SectionName, badKey, string.Format(CultureInfo.InvariantCulture, "Invalid key '{0}' in section '[{1}]'", badKey, SectionName));
        }

        /// <summary>
        /// Formated string of the section.
        /// </summary>
        /// <returns>string representing the section, for errors and debugging.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            sb.Append(_section);
            sb.AppendLine("]");
            foreach (var key in _lines)
            {
                sb.AppendLine(key.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Creates a separate copy of this section, including all its keys.
        /// </summary>
        /// <returns>Cloned copy of the section.</returns>
        public IniSection Clone()
        {
            // The parameterless constructor is used so no text is parsed; each key is cloned so
            // the copy's used flags are independent.
            IniSection copy = new IniSection();
            copy._section = _section;
            foreach (var key in _lines)
            {
                IniKey keyClone = key.Clone();
                copy._lines.Add(keyClone);
                if(keyClone.Name != null)
                    copy._dictionary.Add(keyClone.Name, keyClone);
            }
            return copy;
        }
    }
}
