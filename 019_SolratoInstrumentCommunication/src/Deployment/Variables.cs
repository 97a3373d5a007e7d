/*
 * Expands variable references written as $(name) or %name%, using two case-insensitive tables. One
 * holds values set by callers; the other is a snapshot of special folders, environment variables
 * and the program's own paths. Caller values win over the snapshot, and unknown references stay in
 * the text unchanged. A file-name variant replaces non-word characters in caller values, and other
 * methods list undefined references, test for one name, or copy both tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Solrato.InstrumentCommunication.Deployment
{
    /// <summary>
    /// hold a dictionary of variables and values for purposes of variable expansion
    /// </summary>
    internal class Variables
    {
        /// <summary>
        /// $(name): the name runs up to the first closing parenthesis, so references cannot be
        /// nested.
        /// </summary>
        private static Regex _dollarQuotes = new Regex(@"\$\(([^\)]+)\)", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        /// <summary>
        /// %name%: the name is the run of characters between two percent signs.
        /// </summary>
        private static Regex _percentQuotes = new Regex(@"%([^%]+)%", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        /// <summary>
        /// Matches each character that is not a letter, digit or underscore.
        /// </summary>
        private static Regex _safeFileNameMagler =new Regex(@"\W", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        public const string NamePort = "Port";
        public const string NameInstrumentType = "InstrumentType";
        public const string NameDllPath = "DllPath";
        public const string NameExePath = "ExePath";
        public const string NameDeployModule = "DeployModule";
        public const string LocalAppData = "LocalAppData";
        public const string ProgramData = "ProgramData";
        public const string CommonAppData = "CommonAppData";

        private Dictionary<string, string> _dictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        private Dictionary<string, string> _environmentDictionary = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// construct a new variable dictionary
        /// </summary>
        public Variables()
        {
            Reset();
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor. Passing false skips
        /// Reset and leaves both tables empty, which is what Clone needs.
        /// </summary>
        public Variables(bool setupEnvironment = true)
        {
            if (setupEnvironment)
                Reset();
        }

        /// <summary>
        /// set the value for a variable
        /// </summary>
        /// <param name="name">variable name</param>
        /// <param name="value">variable value</param>
        public void Set(string name, string value)
        {
            lock (this)
            {
                this._dictionary[name] = value;
            }
        }

        /// <summary>
        /// remove a variable
        /// </summary>
        /// <param name="name">variable name</param>
        /// <returns>true if variable found and removed</returns>
        public bool TryRemove(string name)
        {
            lock (this)
            {
                // Only caller-set variables can be removed; snapshot entries stay.
                if (!_dictionary.ContainsKey(name))
                    return false;

                _dictionary.Remove(name);
                return true;
            }
        }

        /// <summary>
        /// reset to default variables
        /// </summary>
        public void Reset()
        {
            lock (this)
            {
                // Reset also discards every caller-set variable.
                _dictionary.Clear();
                _environmentDictionary.Clear();

                //the environment variables  
                _environmentDictionary[LocalAppData] = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                // ProgramData and CommonAppData name the same folder.
                _environmentDictionary[ProgramData] = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                // Environment variables are copied after these, so one with the same name, such as
                // ProgramData, replaces the value set here.
                _environmentDictionary[CommonAppData] = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

                //include environment variables
                foreach (System.Collections.DictionaryEntry entry in System.Environment.GetEnvironmentVariables())
                    _environmentDictionary[((string)entry.Key)] = (string)entry.Value;

                //ensure that these paths are defined
                _environmentDictionary[NameExePath] = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
                // ExePath and DllPath are written last, so no environment variable can replace
                // them. GetDirectoryName on a base directory that ends in a separator drops just
                // that separator. DllPath is the folder of the assembly holding InstrumentLink.
                _environmentDictionary[NameDllPath] = Path.GetDirectoryName(Assembly.GetAssembly(typeof (InstrumentLink)).Location);
            }
        }

        private string MatchReplacementProcedure(Match match)
        {
            var variableName = match.Groups[1].Value;
            string replacement;

            // Caller values are checked before the snapshot.
            if (_dictionary.TryGetValue(variableName, out replacement))
                return replacement;

            if (_environmentDictionary.TryGetValue(variableName, out replacement))
                return replacement;

            return match.Value;  //leave the tag... it will stand out better in failure messages
        }

        private string FileNameMatchReplacementProcedure(Match match)
        {
            var variableName = match.Groups[1].Value;
            string replacement;

            if (this._dictionary.TryGetValue(variableName, out replacement))
            {
                // Only caller values are made file-name safe: "A/B 1" becomes "A_B_1". Snapshot
                // values such as folder paths keep their separators.
                return _safeFileNameMagler.Replace(replacement, "_");
            }

            if (this._environmentDictionary.TryGetValue(variableName, out replacement))
                return replacement;

            return match.Value;  //leave the tag... it will stand out better in failure messages
        }

        public string ExpandVariables(string textWithVairables)
        {
            // The $() pass runs first and the %% pass scans its output. So a caller value of
            // %TEMP% inserted through $(X) is expanded in turn when TEMP is defined; no further
            // rounds follow.
            textWithVairables = _dollarQuotes.Replace(textWithVairables, MatchReplacementProcedure);
            return _percentQuotes.Replace(textWithVairables, MatchReplacementProcedure);
        }

        public string ExpandVariablesForFileName(string textWithVairables)
        {
            textWithVairables = _dollarQuotes.Replace(textWithVairables, FileNameMatchReplacementProcedure);
            return _percentQuotes.Replace(textWithVairables, FileNameMatchReplacementProcedure);
        }

        public bool ContainsUndefinedVariables(string textWithVairables, out string undefinedVariableList)
        {
            List<string> undefinedList = new List<string>();

            // Replace is used only to visit each match; returning match.Value leaves the text
            // unchanged. Each undefined occurrence is added, repeats included.
            textWithVairables = _dollarQuotes.Replace(textWithVairables, match =>
                {
                    var variableName = match.Groups[1].Value;

                    if ((!_dictionary.ContainsKey(variableName)) && (!_environmentDictionary.ContainsKey(variableName)))
                        undefinedList.Add(string.Format(@"$({0})", variableName));

                    return match.Value;
                });

            textWithVairables = _percentQuotes.Replace(textWithVairables, match =>
            {
                var variableName = match.Groups[1].Value;

                if ((!_dictionary.ContainsKey(variableName)) && (!_environmentDictionary.ContainsKey(variableName)))
                    undefinedList.Add(string.Format(@"%{0}%", variableName));

                return match.Value;
            });

            if (undefinedList.Count == 0)
            {
                undefinedVariableList = "";
                return false;
            }

            // Example: "$(A) %B%" with neither name defined returns true with "$(A);%B%".
            undefinedVariableList = string.Join(";", undefinedList);
            return true;
        }

        /// <summary>
        /// determine if a variable name is contain in the supplied string
        /// </summary>
        /// <param name="textWithVariables">text possible containing variables</param>
        /// <param name="variableName">a variable name to look for</param>
        /// <returns>true if variable name is found</returns>
        public bool ContainsVariableName(string textWithVariables, string variableName)
        {
            // Escaping makes names containing regex characters match literally. The test is
            // case-insensitive and does not check whether the variable is defined.
            var pattern = string.Format(@"\$\({0}\)|%{0}%", Regex.Escape(variableName));

            return Regex.IsMatch(textWithVariables, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        /// <summary>
        /// make a copy of the variables
        /// </summary>
        /// <returns>a copy of the variables</returns>
        public Variables Clone()
        {
            // Skips Reset, so the copy keeps the same snapshot rather than re-reading the
            // environment. The two instances' tables are independent afterwards.
            var v = new Variables(false);
            foreach (var kvp in _environmentDictionary)
                v._environmentDictionary[kvp.Key] = kvp.Value;
            foreach (var kvp in _dictionary)
                v._dictionary[kvp.Key] = kvp.Value;

            return v;
        }
    }
}
