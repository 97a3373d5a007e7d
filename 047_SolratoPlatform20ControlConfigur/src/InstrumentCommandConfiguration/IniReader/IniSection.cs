/*
 * Stores one section's entries twice: as an ordered list of every line, including nameless ones
 * and repeated keys, and as a case-insensitive lookup by name. Typed getters read values through
 * the lookup and mark each key found as used; once all expected keys are read, CheckForUnusedKeys
 * rejects any named key nothing asked for. Failures surface as IniFileException carrying the
 * section name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration.IniReader
{
    internal class IniSection
    {
        /// <summary>
        /// Copy of the entry list, in file order.
        /// </summary>
        public List<IniKey> Keys { get { return new List<IniKey>(_lines); } }
        public int Count()
        {
            return _lines.Count;
        }

        public string SectionName { get; private set; }

        /// <summary>
        /// Evaluated anew on each enumeration; unlike TryGetFirstUnusedKey it also yields nameless
        /// lines, as null names.
        /// </summary>
        internal IEnumerable<string> UnusedKeys
        {
            get { return _lines.Where(key => !key.HasBeenUsed).Select(key => key.Name); }
        }

        public IniSection(string sectionName)
        {
            SectionName = sectionName;
        }

        /// <summary>
        /// The entry is appended before the duplicate check, so a repeated key stays in the list
        /// and in ToString while the lookup keeps the first definition; the throw reaches
        /// IniFileReader, which logs it.
        /// </summary>
        internal void AddKey(string keyName, string value)
        {
            var keyLine = new IniKey(keyName, value);

            _lines.Add(keyLine);

            if (keyName != null)
            {
                if (_dictionary.ContainsKey(keyName))
                {
                    throw new IniFileException(SectionName, string.Format(CultureInfo.InvariantCulture, "{0}={1}", keyName, value), "Key already defined in this section");
                }
                _dictionary.Add(keyName, keyLine);
            }
        }

        /// <summary>
        /// HasBeenUsed is set only on a hit; a miss gives null and false without touching any
        /// entry.
        /// </summary>
        public bool TryGetKeyValue(string keyName, out string returnedValue)
        {
            IniKey returnedKey;
            if (_dictionary.TryGetValue(keyName, out returnedKey))
            {
                returnedValue = returnedKey.Content;
                returnedKey.HasBeenUsed = true;
                return true;
            }
            returnedValue = null;
            return false;
        }
        /// <summary>
        /// Reads through GetString, so a missing key throws "Missing key" and the key counts as
        /// used even when parsing then fails. Integer style allows surrounding spaces and a sign:
        /// value " -5" from "Count = -5" gives -5, while "5.0" throws.
        /// </summary>
        public int GetInt(string keyName)
        {
            int result;
            if (!int.TryParse(GetString(keyName), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out result))
            {
                throw new IniFileException(SectionName, keyName, "Expecting an integer value");
            }
            return result;
        }

        public string GetString(string keyName)
        {
            string val;
            if (!TryGetKeyValue(keyName, out val))
            {
                throw new IniFileException(SectionName, keyName, "Missing key");
            }
            return val;
        }

        /// <summary>
        /// Skips nameless entries and walks the list in order, so the first unread named key in the
        /// file is the one reported.
        /// </summary>
        internal bool TryGetFirstUnusedKey(out string badKey)
        {
            badKey = "";
            foreach (IniKey curKey in _lines)
            {
                if (!curKey.HasBeenUsed && !string.IsNullOrWhiteSpace(curKey.Name))
                {
                    badKey = curKey.Name;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A missing key returns the default and marks nothing. The value is trimmed and matched
        /// ignoring case: "no", "False", "n", "f" give false, "YES", "true", "y", "t" give true;
        /// otherwise an integer decides, "0" false and "2" or "-1" true; anything else, such as
        /// "on", throws.
        /// </summary>
        internal bool GetBool(string keyName, bool defaultValue)
        {
            IniKey returnedKey;
            if (!_dictionary.TryGetValue(keyName, out returnedKey))
                return defaultValue;

            returnedKey.HasBeenUsed = true;
            string value = returnedKey.Content.Trim();

            if (value.Equals("NO", StringComparison.OrdinalIgnoreCase) ||
                value.Equals("FALSE", StringComparison.OrdinalIgnoreCase) ||
                value.Equals("N", StringComparison.OrdinalIgnoreCase) ||
                value.Equals("F", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (value.Equals("YES", StringComparison.OrdinalIgnoreCase) ||
                value.Equals("TRUE", StringComparison.OrdinalIgnoreCase) ||
                value.Equals("Y", StringComparison.OrdinalIgnoreCase) ||
                value.Equals("T", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            int intValue;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out intValue))
            {
                return intValue != 0;
            }
            throw new IniFileException(SectionName, keyName, returnedKey.Content, "Invalid boolean value");
        }

        /// <summary>
        /// A missing key returns the default. Parsing uses the invariant culture, so "1.5" and "
        /// 2e3" succeed but "1,5" throws; the key is marked used before parsing, even if it then
        /// throws.
        /// </summary>
        internal float GetFloat(string keyName, float defaultValue)
        {
            IniKey returnedKey;
            if (!_dictionary.TryGetValue(keyName, out returnedKey))
                return defaultValue;

            returnedKey.HasBeenUsed = true;
            float result;
            if (!float.TryParse(returnedKey.Content, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result))
            {
                throw new IniFileException(SectionName, keyName, returnedKey.Content, "Invalid floating point value");
            }
            return result;
        }

        /// <summary>
        /// Must run after every getter for the section has been called, otherwise keys read later
        /// are reported as invalid.
        /// </summary>
        internal void CheckForUnusedKeys()
        {
            string keyName;
            if (this.TryGetFirstUnusedKey(out keyName))
            {
                throw new IniFileException(SectionName, keyName, string.Format(CultureInfo.InvariantCulture, "Invalid key '{0}' in section '[{1}]'", keyName, SectionName));
            }
        }

        /// <summary>
        /// Only checks presence; unlike the getters it does not mark the key used.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return _dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Rebuilds the section as text from the entry list, one line per entry after the header
        /// line.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder("[");
            sb.Append(SectionName);
            sb.AppendLine("]");
            foreach (IniKey keyLine in _lines)
            {
                sb.AppendLine(keyLine.ToString());
            }
            return sb.ToString();
        }

        private readonly List<IniKey> _lines = new List<IniKey>();
        private readonly Dictionary<string, IniKey> _dictionary = new Dictionary<string, IniKey>(StringComparer.OrdinalIgnoreCase);
    }
}
