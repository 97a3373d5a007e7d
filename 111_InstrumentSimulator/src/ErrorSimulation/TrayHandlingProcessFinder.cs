/*
 * Returns the id of the first Sequence row whose arguments are an -r hex value and -q with the
 * LoadTray, ChangeTray or ReturnTray script; it is the row's own id, not a child's.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace InstrumentSimulator.ErrorSimulation
{
    public class TrayHandlingProcessFinder : IProcessIdFinder
    {
        public bool TryFindProcessId(string output, out int processId)
        {
            var match = _findSequenceProcessIdRegex.Match(output);
            while (match.Success)
            {
                if (int.TryParse(match.Groups[1].Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out processId))
                    return true;
                match = match.NextMatch();
            }
            processId = -1;
            return false;
        }

        /// <summary>
        /// The field can follow the method because field initializers run when the object is
        /// constructed, before any call.
        /// </summary>
        private readonly Regex _findSequenceProcessIdRegex = new Regex(@"\n\s*(\d+)\s+\d+\s+Sequence\s+\d+\s+[OT]\s+\-r[0-9a-f]+\.\s+\-q\s+(LoadTray\.seq|ChangeTray\.seq|ReturnTray\.seq)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.CultureInvariant);
    }
}
