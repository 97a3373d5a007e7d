/*
 * Finds the id of the first listed process name that appears in a process-listing text, trying the
 * names in list order rather than row order.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace InstrumentSimulator.ErrorSimulation
{
    public class ProcessFinder : IProcessIdFinder
    {
        private readonly string[] _processNameList;

        /// <summary>
        /// Splitting "a, b;c" yields a, b and c, and empty entries from doubled delimiters are
        /// dropped.
        /// </summary>
        public ProcessFinder(string processNameOrListOfNames)
        {
            // use whitespace, comma, ; as delimiter
            _processNameList = processNameOrListOfNames.Split(" ;,".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        }

        public ProcessFinder(System.Collections.Generic.IEnumerable<string> processNames)
        {
            _processNameList = processNames.ToArray();
        }

        private bool TryFindProcessIdForProcessName(string output, string processName, out int processId)
        {
            processId = -1;
            // Matches a line that starts with an id, a possibly negative number and the exact name
            // followed by whitespace, so "Foo" does not match "FooBar".
            var regex = new Regex(@"^\s*(\d+)\s+-?\d+\s+" + Regex.Escape(processName) + @"\s+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
            var match = regex.Match(output);
            if (!match.Success)
                return false;
            // The group holds only digits, so Parse can fail only on an id too large for int.
            processId = int.Parse(match.Groups[1].Value, NumberStyles.Integer, System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }

        public bool TryFindProcessId(string output, out int processId)
        {
            foreach (var processName in _processNameList)
            {
                if (TryFindProcessIdForProcessName(output, processName, out processId))
                    return true;
            }
            processId = -1;
            return false;
        }
    }
}
