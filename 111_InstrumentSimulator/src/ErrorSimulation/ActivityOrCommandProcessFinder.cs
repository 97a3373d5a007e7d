/*
 * Picks a process id out of a process-listing text whose rows start with an id and a parent id,
 * followed by a name. It first looks for a Sequence row whose arguments name one of the script or
 * temporary files in the pattern, and returns that row's first child. If no such row has a child,
 * it falls back to the id of the first Temp row. It returns false with -1 when neither is found.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace InstrumentSimulator.ErrorSimulation
{
    /// <summary>
    /// Retrieves the current instrument process name (Activity).
    /// Activity must be active - (when waiting for user to dock chip and similar activities, there is no running command related process).
    /// </summary>
    public class ActivityOrCommandProcessFinder : IProcessIdFinder
    {

        #region Private members

        /// <summary>
        /// Group 1 is the Sequence row's own id, and each pattern requires a leading newline, so
        /// the first line of the text is never matched.
        /// </summary>
        private readonly Regex _findSequenceProcessIdRegex = new Regex(@"\n\s*(\d+)\s+\d+\s+Sequence\s+\d+\s+[OT]\s+.*((\.tmp)|(112\.seq)|(\.cmx)|((dock|door|light|tray|norm\S*)\.seq))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        private readonly Regex _findTempProcessIdRegex = new Regex(@"\n\s*(\d+)\s+\d+\s+Temp\s+", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        #endregion

        #region IProcessIdFinder Members

        /// <summary>
        /// Returns the id of the first row whose second column equals parentProcessId, or -1; for
        /// example, parent 40 and the row "  52 40 Cmd" give 52.
        /// </summary>
        private int FindChildProcess(int parentProcessId, string output)
        {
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
                if (int.TryParse(match.Groups[1].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out processId))
                {
                    processId = FindChildProcess(processId, output);
                    if (processId != -1)
                        return true;
                }

                match = match.NextMatch();
            }


            // This fallback returns the Temp row's own id, not the id of a child.
            match = _findTempProcessIdRegex.Match(output);
            while (match.Success)
            {
                if (int.TryParse(match.Groups[1].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out processId))
                    return true;
                match = match.NextMatch();
            }

            processId = -1;
            return false;
        }
        #endregion
    }
}
