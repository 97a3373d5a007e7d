/*
 * Reads named keys from an IniSection and stores them by name in a case-insensitive map. Each
 * value is parsed with the invariant culture and kept as a boxed double, float or int. The typed
 * getters return a value only when its stored runtime type matches exactly, and throw otherwise. A
 * second map collects the section's leftover keys as floats, with an optional name suffix, and
 * FloatParameters hands out a copy of it. The section name from the most recent typed load is kept
 * for error messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    public class LoadedParameters
    {
        /// <summary>
        /// Each listed name is looked up in turn. A present value is parsed in Float style, so
        /// "1.5e3" is accepted and "1,5" is not. It overwrites any earlier entry under the same
        /// name in any letter case. A missing key is skipped unless optional is false.
        /// </summary>
        internal void LoadDoubles(IniSection section, string[] parameterNames, bool optional=true)
        {
            // Each load overwrites this field, so getter errors name the section of the last typed
            // load.
            _sectionName = section.SectionName;
            foreach (string s in parameterNames)
            {
                string value;
                if (section.TryGetKeyValue(s, out value))
                {
                    double val;
                    if (double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
                    {
                        _parameterMap[s] = val;
                    }
                    else
                    {
                        // A present but unparsable value always throws, even when optional is
                        // true.
                        throw new IniFileException(section.SectionName, s, "Invalid double value");
                    }
                }
                else if (!optional)
                {
                    throw new IniFileException(section.SectionName, s, "Missing required key: " + s);
                }
            }
        }

        /// <summary>
        /// Same flow as LoadDoubles but stores a boxed float, so TryGetDouble on the same name
        /// throws rather than widening it.
        /// </summary>
        internal void LoadFloats(IniSection section, string[] parameterNames, bool optional=true)
        {
            _sectionName = section.SectionName;
            foreach (string s in parameterNames)
            {
                string value;
                if (section.TryGetKeyValue(s, out value))
                {
                    float val;
                    if (float.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
                    {
                        _parameterMap[s] = val;
                    }
                    else
                    {
                        throw new IniFileException(section.SectionName,s, "Invalid float value");
                    }
                }
                else if (!optional)
                {
                    throw new IniFileException(section.SectionName,s, "Missing required key: " + s);
                }
            }
        }

        /// <summary>
        /// Unlike the other loaders, optional has no default. Integer style allows a sign and
        /// surrounding whitespace but no decimal point, so "3.0" throws.
        /// </summary>
        internal void LoadIntegers(IniSection section, string[] parameterNames, bool optional)
        {
            _sectionName = section.SectionName;
            foreach (string s in parameterNames)
            {
                string value;
                if (section.TryGetKeyValue(s, out value))
                {
                    int val;
                    if (int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out val))
                    {
                        _parameterMap[s] = val;
                    }
                    else
                    {
                        throw new IniFileException(section.SectionName,s, "Invalid integer value");
                    }
                }
                else if (!optional)
                {
                    throw new IniFileException(section.SectionName,s, "Missing required key: " + s);
                }
            }
        }
        
        /// <summary>
        /// Returns false with value 0 when the name was never loaded. It throws when the entry was
        /// stored as another type, for example by LoadFloats.
        /// </summary>
        public bool TryGetDouble(string name, out double value)
        {
            value = 0;
            object o;
            if (!_parameterMap.TryGetValue(name, out o))
            {
                return false;
            }
            if (o.GetType() != typeof(double))
            {
                throw new IniFileException(_sectionName, name, "Invalid data type, expecting double");
            }
            value = (double)o;
            return true;
        }

        public bool TryGetFloat(string name, out float value)
        {
            value = 0;
            object o;
            if (!_parameterMap.TryGetValue(name, out o))
            {
                return false;
            }
            if (o.GetType() != typeof(float))
            {
                throw new IniFileException(_sectionName,name, "Invalid data type, expecting float");
            }
            value = (float) o;
            return true;
        }

        /// <summary>
        /// Sums both maps, so a name stored by a typed load and also collected as an unused key is
        /// counted twice.
        /// </summary>
        public int Count
        {
            get { return _parameterMap.Count + _parameterMapNew.Count;}
        }

        /// <summary>
        /// Same rules as TryGetDouble, but only an entry stored by LoadIntegers passes.
        /// </summary>
        internal bool TryGetInteger(string name, out int value)
        {
            value = 0;
            object o;
            if (!_parameterMap.TryGetValue(name, out o))
            {
                return false;
            }
            if (o.GetType() != typeof(int))
            {
                throw new IniFileException(_sectionName, name, "Invalid data type, expecting integer");
            }
            value = (int) o;
            return true;
        }

        /// <summary>
        /// The suffix is added unless it is blank or the key already ends with it, ignoring case.
        /// With suffix "_Fc2", "Gain" becomes "Gain_Fc2" and "gain_fc2" is left as it is. Results
        /// go only to the second map, so TryGetFloat cannot see them, and _sectionName is not
        /// updated.
        /// </summary>
        internal void LoadAllUnusedKeysAsFloats(IniSection section, string appendKeySuffix = "")
        {
            foreach (string key in section.UnusedKeys)
            {
                string value;
                // An unused key for which TryGetKeyValue returns false is skipped silently.
                if (section.TryGetKeyValue(key, out value))
                {
                    float val;
                    string finalKey = key;
                    if (!string.IsNullOrWhiteSpace(appendKeySuffix)
                        && !key.EndsWith(appendKeySuffix, StringComparison.OrdinalIgnoreCase))
                    {
                        finalKey += appendKeySuffix;
                    }
                    if (float.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
                    {
                        _parameterMapNew[finalKey] = val;
                    }
                    else
                    {
                        // The error reports the key as it appears in the section, without the
                        // suffix.
                        throw new IniFileException(section.SectionName, key, "Invalid float value");
                    }
                }
            }
        }

        public Dictionary<string,float> FloatParameters
        {
            get
            {
                // A new case-insensitive copy is built on every read, so changes made by the
                // caller do not reach the stored map.
                return new Dictionary<string, float>(_parameterMapNew, StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Holds boxed double, float or int values; "Gain" and "GAIN" share one entry.
        /// </summary>
        private Dictionary<string, object> _parameterMap = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, float> _parameterMapNew = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);

        private string _sectionName;
    }
}
