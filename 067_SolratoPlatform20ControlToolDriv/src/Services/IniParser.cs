/*
 * Parses tool code written as INI-style text into an in-memory table of sections, each an ordered
 * list of key/value pairs, and answers lookups against it. Initialize must run first, and each
 * call clears and rebuilds the table. It throws ConfigurationErrorsException on text outside a
 * section, malformed headers or repeated sections. Section names and keys are stored uppercased,
 * so lookups ignore case. Experiment sections are not split into pairs: their body becomes one
 * value, and a Main body is wrapped in Notify lines.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace Solrato.Platform20.Control.ToolDriver.Services
{
    public class IniParser
    {
        /// <summary>
        /// Private struct that hides the generic KeyValuePair inside this class. Value stays null
        /// for a line without '='.
        /// </summary>
        private struct KeyValuePair
        {
            public string Key;
            public string Value;
        }

        /// <summary>
        /// Maps each uppercased, space-free section name to its pairs in file order.
        /// </summary>
        private readonly Dictionary<string, List<KeyValuePair>> _sectionTable = new Dictionary<string, List<KeyValuePair>>();

        /// <summary>
        /// Give the Tool code contents to parse
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
        public void Initialize(string iniValue)
        {
            if (iniValue == null)
                throw new ArgumentNullException("iniValue");

            // Old contents are dropped up front, so an exception partway through leaves only the
            // sections stored before it.
            _sectionTable.Clear();
            iniValue = iniValue.Trim();
            MemoryStream _ms = null;
            StreamWriter _sw = null;
            StreamReader _sr = null;
            try
            {
                // The text goes through a MemoryStream so that StreamReader can split it into
                // lines.
                _ms = new MemoryStream();
                _sw = new StreamWriter(_ms);
                _sw.Write(iniValue);

                _sw.Flush();
                _ms.Position = 0;
                _sr = new StreamReader(_ms);

                string strLine = (_sr.ReadLine() ?? string.Empty).Trim();
                while (!_sr.EndOfStream)
                {
                    if (String.IsNullOrEmpty(strLine))
                    {
                        continue;
                    }

                    if (!IsSectionHeader(strLine))
                        throw new ConfigurationErrorsException("invalid ini file");

                    // Strips the brackets. truncSectionName keeps the original case and only the
                    // part before the first ':' when that colon isn't the first character, so
                    // "[Exp1:Main]" gives "Exp1".
                    string strSectionName = strLine.Substring(1, strLine.Length - 2).Trim();
                    string truncSectionName = strSectionName;
                    int idx = truncSectionName.IndexOf(":", StringComparison.Ordinal);
                    if (idx > 0)
                    {
                        truncSectionName = truncSectionName.Substring(0, idx);
                    }
                    // The stored name is uppercased, so "[Exp1:Main]" becomes "EXP1:MAIN".
                    strSectionName = strSectionName.ToUpper(CultureInfo.InvariantCulture);
                    List<KeyValuePair> list = new List<KeyValuePair>();

                    while (!_sr.EndOfStream)
                    {
                        // Blank lines are skipped and a header ends the section. A line starting
                        // with '[' but lacking ']' throws inside IsSectionHeader.
                        strLine = _sr.ReadLine().Trim();
                        if (String.IsNullOrEmpty(strLine))
                        {
                            continue;
                        }
                        if (IsSectionHeader(strLine))
                        {
                            // Break out and store that section
                            break;
                        }
                        else
                        {
                            // Parse the line into key/value pairs
                            KeyValuePair kvPair = new KeyValuePair();
                            bool addEventNotifications = false;
                            // In an Experiment section, the first body line switches to block
                            // mode. This line and every following line up to the next header form
                            // one value.
                            if (strSectionName.StartsWith("Experiment", StringComparison.OrdinalIgnoreCase))
                            {
                                // Splitting into at most two parts makes the key everything after
                                // the first ':'.
                                var sectionSplit = strSectionName.Split(new[] {':'}, 2);
                                kvPair.Key = sectionSplit[1].ToUpper(CultureInfo.InvariantCulture);
                                string modifiedSetting = "";
                                // Only a Main block is wrapped, with "Notify Exp1.Start" before
                                // the body and "Notify Exp1.Ready" after it, built from
                                // truncSectionName.
                                if (kvPair.Key.Equals("Main", StringComparison.OrdinalIgnoreCase))
                                {
                                    modifiedSetting += "Notify " + truncSectionName + ".Start";
                                    addEventNotifications = true;
                                }
                                if (!String.IsNullOrEmpty(modifiedSetting))
                                {
                                    modifiedSetting += Environment.NewLine;
                                }
                                modifiedSetting += strLine;
                                // A newline is appended before each further line is examined.
                                // Blank lines therefore survive as empty lines, and the header
                                // that ends the block still leaves a trailing newline.
                                while (!_sr.EndOfStream)
                                {
                                    strLine = _sr.ReadLine().Trim();
                                    if (!String.IsNullOrEmpty(modifiedSetting))
                                    {
                                        modifiedSetting += Environment.NewLine;
                                    }
                                    if (!String.IsNullOrEmpty(strLine))
                                    {
                                        if (IsSectionHeader(strLine))
                                        {
                                            // Break out and store that section
                                            break;
                                        }
                                        modifiedSetting += strLine;
                                    }
                                }
                                if (!String.IsNullOrEmpty(modifiedSetting))
                                {
                                    modifiedSetting += Environment.NewLine;
                                }
                                if (addEventNotifications)
                                {
                                    modifiedSetting += "Notify " + truncSectionName + ".Ready" + Environment.NewLine;
                                }
                                kvPair.Value = modifiedSetting;
                                list.Add(kvPair);
                                // The header that ended the block is still in strLine. Breaking
                                // here stores the section, and the outer loop handles that header
                                // next.
                                break;
                            }
                            // Lines starting with '!' are comments and are dropped.
                            if (strLine[0] != '!')
                            {
                                // Splits on the first '=' only, so values may themselves contain
                                // '='. The key is uppercased; the value keeps its case.
                                var keyValueSplit = strLine.Split(new[] {'='}, 2);
                                kvPair.Key = keyValueSplit[0].ToUpper(CultureInfo.InvariantCulture);
                                if (keyValueSplit.Length > 1)
                                {
                                    kvPair.Value = keyValueSplit[1];
                                }
                                list.Add(kvPair);
                            }
                        }
                    }

                    // A repeated section name aborts parsing.
                    if (_sectionTable.ContainsKey(strSectionName))
                    {
                        throw new ConfigurationErrorsException("The tool section '" + strSectionName + "' is found more than once.");
                    }

                    // Spaces are removed from the stored name, so "[My Section]" is kept as
                    // "MYSECTION".
                    _sectionTable.Add(strSectionName.Replace(" ", ""), list);
                }
            }
            finally
            {
                // Disposing the StreamWriter also disposes the MemoryStream under it, so _ms is
                // nulled to avoid disposing it twice. The reader is disposed last.
                if (_sw != null)
                {
                    _sw.Dispose();
                    _ms = null;
                }

                if (_ms != null)
                { 
                    _ms.Dispose();
                }

                if (_sr != null)
                {
                    _sr.Dispose();
                }
            }
        }


        /// <summary>
        /// Give a key that will tell us a particular value for that section
        /// Returns "" if wasn't found.
        /// </summary>
        public string GetSetting(string sectionName, string keyName)
        {
            if (sectionName == null)
                throw new ArgumentNullException("sectionName");

            if (keyName == null)
                throw new ArgumentNullException("keyName");

            // A missing section returns "" unless the text after its last ':' starts with Option
            // or Input, in which case it throws. A missing "TOOL:OPTION2" throws, while a missing
            // "TOOL:OTHER" returns "".
            string returnValue = string.Empty;
            List<KeyValuePair> list = null;

            if (_sectionTable.ContainsKey(sectionName.ToUpper(CultureInfo.InvariantCulture)))
                list = _sectionTable[sectionName.ToUpper(CultureInfo.InvariantCulture)];
            else if ((sectionName.Substring(sectionName.LastIndexOf(":", StringComparison.Ordinal) + 1).StartsWith("Option", StringComparison.OrdinalIgnoreCase))
                      ||(sectionName.Substring(sectionName.LastIndexOf(":", StringComparison.Ordinal) + 1).StartsWith("Input", StringComparison.OrdinalIgnoreCase)))
                throw new ConfigurationErrorsException("The section '" + sectionName.ToUpperInvariant() + "' could not be found.");
            
            if (list != null)
            {
                // Keys are compared trimmed and ignoring case. The first match wins, and the
                // returned value is trimmed.
                foreach (KeyValuePair keyValuePair in list)
                {
                    if (keyValuePair.Key.Trim().Equals(keyName.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        returnValue = keyValuePair.Value;
                        break;
                    }
                }
            }
           
            return returnValue.Trim();
        }

        /// <summary>
        /// Give a key that will tell us a particular value for that section
        /// Returns "" if wasn't found.
        /// </summary>
        public string GetSettingWithBufferOptions(string sectionName, string keyName)
        {
            if (sectionName == null)
                throw new ArgumentNullException("sectionName");

            if (keyName == null)
                throw new ArgumentNullException("keyName");

            // A name of the form "NAME=BUFFER:N" is matched, after uppercasing, against stored
            // sections with the same part before '='. The stored buffer part must contain the
            // requested one, and the parts after ':' must be equal, so "S=A:1" can resolve to a
            // stored "S=AB:1".
            string[] sectionSplit = sectionName.ToUpper(CultureInfo.InvariantCulture).Split('=');
            if (sectionSplit.Length > 1)
            {
                string[] optionSplit = sectionSplit[1].Split(':');
                if (optionSplit.Length > 1)
                {
                    // The first matching section in the dictionary's enumeration is used.
                    foreach (var item in _sectionTable)
                    {
                        string[] item1Split = item.Key.ToUpper(CultureInfo.InvariantCulture).Split('=');

                        if (item1Split.Length > 1)
                        {
                            string[] bufferSplit = item1Split[1].Split(':');
                            if (bufferSplit.Length > 1)
                            {
                                if (item1Split[0].Equals(sectionSplit[0]))
                                {
                                    if (bufferSplit[0].Contains(optionSplit[0]) && bufferSplit[1].Equals(optionSplit[1]))
                                    {
                                        return GetSetting(item.Key, keyName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // A name not of that form, or one with no match, falls back to a plain GetSetting
            // lookup.
            return GetSetting(sectionName, keyName);
        }

        public IList<string> GetSectionKeys(string sectionName)
        {
            // Matches the section itself, ignoring case, plus its variants named section +
            // ":BUFFEROPTIONS…". A name containing spaces never matches, because stored names have
            // none.
            return (from key in _sectionTable.Keys
                    where key.Equals(sectionName, StringComparison.OrdinalIgnoreCase) 
                          || key.StartsWith(sectionName + ":BUFFEROPTIONS", StringComparison.OrdinalIgnoreCase)
                    select key).ToList();
        }

        /// <summary>
        /// Retrieve the section that starts with the specific name along with occurence no. (1, 2, 3.....)
        /// </summary>
        /// <param name="sectionName">The section to find</param>
        public IList<string> GetSectionKeysStartingWith(string sectionName)
        {
            // Plain prefix match ignoring case, so "EXPERIMENT" returns every Experiment section.
            return (from key in _sectionTable.Keys
                    where key.StartsWith(sectionName, StringComparison.OrdinalIgnoreCase)
                    select key).ToList();
        }

        /// <summary>
        /// Lists all the keys we have in the specified section.
        /// </summary>
        /// <param name="sectionName">The section to list.</param>
        /// <returns>A string array that has the keys.</returns>
        public string[] EnumSection(string sectionName)
        {
            // Returns the section's keys uppercased in file order, or an empty array when the
            // section is not there.
            if (sectionName == null)
                throw new ArgumentNullException("sectionName");

            ArrayList tmpArray = new ArrayList();
            if (!_sectionTable.ContainsKey(sectionName.ToUpper(CultureInfo.InvariantCulture)))
            {
                return (string[])tmpArray.ToArray(typeof(string));
            }

            var list = _sectionTable[sectionName.ToUpper(CultureInfo.InvariantCulture)];
            if (list != null)
            {
                foreach (KeyValuePair keyValuePair in list)
                {
                    tmpArray.Add(keyValuePair.Key.ToUpper(CultureInfo.InvariantCulture));
                }
            }

            return (string[])tmpArray.ToArray(typeof(string));
        }

        private static bool IsSectionHeader(string strText)
        {
            // "[...]" counts as a header. A line that starts with '[' but doesn't end with ']'
            // throws instead of returning false, and anything else is not a header.
            strText = strText.Trim();

            if (strText.StartsWith("[", StringComparison.OrdinalIgnoreCase) && strText.EndsWith("]", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            
            if (strText.StartsWith("[", StringComparison.OrdinalIgnoreCase))
            { 
                throw new ConfigurationErrorsException("The section header '" + strText.ToUpperInvariant() + "' is incorrect (e.g. no end square bracket).");
            }

            return false;
        }
    }
}
