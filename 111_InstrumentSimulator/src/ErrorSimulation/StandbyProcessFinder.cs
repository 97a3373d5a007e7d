/*
 * Finds the first child of a standby Sequence process in a process-listing text. Sequence rows
 * that mention Stby and a .seq file are tried in order, and the first one with a child row gives
 * the result. Unlike ActivityOrCommandProcessFinder, there is no Temp fallback.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace InstrumentSimulator.ErrorSimulation
{
    public class StandbyProcessFinder : IProcessIdFinder
    {
        #region IProcessIdFinder Members

        /// <summary>
        /// ".*" stays within one line, so "Stby" and ".seq" must be found in the matched
        /// Sequence row itself; matches also do not overlap.
        /// </summary>
        private readonly Regex _findSequenceProcessIdRegex = new Regex(@"\n\s*(\d+)\s+\d+\s+Sequence\s+\d+\s+[OT]\s+.*Stby.*\.seq", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private int FindChildProcess(int parentProcessId, string output)
        {
            // The parent id must sit between whitespace in the second column, so parent 4 does not
            // match a row whose parent is 45; the method returns -1 when there is no child row.
            var regex = new Regex(string.Format(CultureInfo.InvariantCulture, @"\n\s*(\d+)\s+{0}\s+\S+", parentProcessId), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            for (var match = regex.Match(output); match.Success; match = match.NextMatch())
            {
                int childProcessId;
                if (int.TryParse(match.Groups[1].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out childProcessId))
                    return childProcessId;
            }
            return -1;
        }

        public bool TryFindProcessId(string output, out int processId)
        {
            var match = _findSequenceProcessIdRegex.Match(output);
            while (match.Success)
            {
                // A Sequence row without a child is skipped, and the next one is tried.
                if (int.TryParse(match.Groups[1].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out processId))
                {
                    processId = FindChildProcess(processId, output);
                    if (processId != -1)
                        return true;
                }

                match = match.NextMatch();
            }

            processId = -1;
            return false;
        }
        #endregion
    }
}
