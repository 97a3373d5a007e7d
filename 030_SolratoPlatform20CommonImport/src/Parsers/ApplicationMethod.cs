/*
 * Parses the text of an application method: lines are trimmed, continuation lines are merged, and
 * then one pass records three things. These are the parameter names of each program definition,
 * the argument list of each cycle and the detection setting. GetParameterValue later joins them: a
 * cycle's first argument selects a definition, and the remaining arguments are paired with that
 * definition's names by position. All parsing happens in the constructor, so the object only
 * answers queries afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal class ApplicationMethod
    {
        /// <summary>
        /// Text of the last DETECTION line, trimmed; stays null when no such line exists.
        /// </summary>
        public string Detection { get; }

        /// <summary>
        /// Program id from a DEFINE APROG line, mapped to its parameter names in PARAM order; Add
        /// throws ArgumentException on a repeated id.
        /// </summary>
        private readonly Dictionary<string, string[]> _idToParameterNames = new Dictionary<string, string[]>();
        /// <summary>
        /// One entry per APROG line in file order, so index 0 holds cycle 1.
        /// </summary>
        private readonly List<string[]> _cycleParameters = new List<string[]>();

        public ApplicationMethod(IEnumerable<string> applicationMethodLines)
        {
            // get lines, trimmed
            var lines = MergeLines(applicationMethodLines.Select(l => l.Trim()).ToArray()); // because we iterate the lines several times in this constructor

            // scan
            string currentId = null;
            List<string> currentParameterNameList = null;
            foreach (var line in lines)
            {
                if (line.StartsWith("DEFINE APROG ", StringComparison.Ordinal))
                {
                    currentId = line.Substring(13);
                    currentParameterNameList = new List<string>();
                }
                else if (line.StartsWith("PARAM ", StringComparison.Ordinal))
                {
                    // PARAM lines outside an open definition are ignored, because the list is then
                    // null.
                    currentParameterNameList?.AddRange(GetParameterNames(line));
                }
                else if (line.StartsWith("APROG ", StringComparison.Ordinal))
                {
                    _cycleParameters.Add(GetCycleParameters(line));
                }
                else if (line.StartsWith("DETECTION ", StringComparison.Ordinal))
                {
                    Detection = GetDetection(line);
                }
                else if (currentId != null)
                {
                    // A definition is stored only when a later line matches none of the prefixes
                    // above; PARAM, APROG and DETECTION lines do not end it.
                    _idToParameterNames.Add(currentId, currentParameterNameList.ToArray());
                    currentId = null;
                    currentParameterNameList = null;
                }
            }
        }

        private static IEnumerable<string> MergeLines(IEnumerable<string> lines)
        {
            var result = new List<string>();
            foreach (var line in lines)
            {
                var lastIndex = result.Count - 1;
                // A continuation line needs a line before it, since as the first line index -1
                // throws ArgumentOutOfRangeException; "PARAM $A" followed by "... $B" becomes
                // "PARAM $A $B".
                if (line.StartsWith("...", StringComparison.Ordinal))
                {
                    result[lastIndex] = result[lastIndex] + line.Substring(3);
                }
                else
                {
                    result.Add(line);
                }
            }

            return result;
        }

        private static IEnumerable<string> GetParameterNames(string line)
        {
            // Drops "PARAM " and then the first character of each space-separated token, so "PARAM
            // $Conc $Flow" gives "Conc" and "Flow".
            return line.Substring(6).Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Substring(1));
        }

        private static string[] GetCycleParameters(string line)
        {
            // After splitting on quotes, even indexes are unquoted text, split on spaces, and odd
            // indexes are quoted text, kept whole; APROG Bind "Sample 1" 30 gives Bind, Sample 1
            // and 30.
            return line.Substring(6).Split('\"').Select((element, index) => index % 2 == 0 ? element.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries) : new[] {element}).SelectMany(element => element).ToArray();
        }

        private static string GetDetection(string line)
        {
            return line.Substring(10).Trim();
        }

        /// <summary>
        /// cycleNumber is 1-based, and an unknown cycle or program id throws; names
        /// ["Conc","Flow"], arguments ["Bind","5","30"] and regex ^Flow$ give "30", because the
        /// first matching name wins.
        /// </summary>
        public string GetParameterValue(short cycleNumber, Regex regex)
        {
            // get parameters for a cycle
            var parameters = _cycleParameters[cycleNumber - 1];

            // find parameterNames
            var parameterNames = _idToParameterNames[parameters.First()];

            // get parameter values
            var parameterValues = parameters.Skip(1).ToArray();

            // get name/value map
            // ReSharper disable ForCanBeConvertedToForeach (keep it readable)
            for (var i = 0; i < parameterNames.Length; i++)
            {
                if (regex.IsMatch(parameterNames[i]))
                {
                    // Null when the cycle lists fewer values than the definition has names.
                    return i < parameterValues.Length ? parameterValues[i] : null;
                }
            }

            // ReSharper restore ForCanBeConvertedToForeach

            return null;
        }
    }
}
