/*
 * Parses application method text into aprog parameter-name lists, ordered per-cycle parameter rows
 * and a detection setting, and answers lookups of a parameter value by cycle number and data id.
 * Lines are trimmed, and lines starting with "..." are joined onto the previous line before the
 * keywords are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Import.Reader
{
    internal sealed class ApplicationMethod
    {
        public IReadOnlyList<string> ApplicationMethodLines { get; }

        public string Detection { get; }

        public ApplicationMethod(IReadOnlyList<string> applicationMethodLines)
        {
            ApplicationMethodLines = applicationMethodLines;
            IEnumerable<string> lines = MergeLines(applicationMethodLines
                .Select(l => l.Trim()).ToArray());
            string id = null;
            List<string> parameterNameList = null;
            // "DEFINE APROG" opens a definition, and its following "PARAM" lines add names. The
            // first later line matching no keyword stores the names under the id. Each "APROG"
            // line appends one cycle row, so row index plus one is the cycle number. The last
            // "DETECTION" line wins.
            foreach (string line in lines)
            {
                if (line.StartsWith("DEFINE APROG ", StringComparison.OrdinalIgnoreCase))
                {
                    id = line.Substring("DEFINE APROG ".Length);
                    parameterNameList = new List<string>();
                }
                else if (line.StartsWith("PARAM ", StringComparison.OrdinalIgnoreCase))
                {
                    parameterNameList?.AddRange(GetParameterNames(line));
                }
                else if (line.StartsWith("APROG ", StringComparison.OrdinalIgnoreCase))
                {
                    _cycleParameters.Add(GetCycleParameters(line));
                }
                else if (line.StartsWith("DETECTION ", StringComparison.OrdinalIgnoreCase))
                {
                    Detection = GetDetection(line);
                }
                else if (id != null)
                {
                    // Dictionary.Add throws ArgumentException if the same aprog id is defined
                    // twice.
                    _idToParameterNames.Add(id, parameterNameList.ToArray());
                    id = null;
                    parameterNameList = null;
                }
            }
        }

        private static IEnumerable<string> MergeLines(IEnumerable<string> lines)
        {
            List<string> mergedLines = new List<string>();
            foreach (string line in lines)
            {
                int lastIndex = mergedLines.Count - 1;
                if (line.StartsWith("...", StringComparison.OrdinalIgnoreCase))
                {
                    // The three-dot marker is dropped and the rest is appended with no separator.
                    mergedLines[lastIndex] = mergedLines[lastIndex] + line.Substring(3);
                }
                else
                {
                    mergedLines.Add(line);
                }
            }
            return mergedLines;
        }

        private static IEnumerable<string> GetParameterNames(string line)
        {
            // Each name loses its first character, e.g. "PARAM xFlow xTime" gives "Flow" and
            // "Time".
            return line.Substring("PARAM ".Length).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Substring(1));
        }

        private static string[] GetCycleParameters(string line)
        {
            // After splitting on quotes, even pieces lie outside quotes and are split on spaces,
            // while odd pieces are quoted text kept whole. For example, `Wash 30 "buffer A"` gives
            // ["Wash", "30", "buffer A"]; the first item is the aprog id.
            return line.Substring("APROG ".Length).Split('"')/*Assuming double-quote is not escaped*/
                .Select((element, index) =>
                    index % 2 == 0 ? element.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new[] { element })
                .SelectMany(element => element)
                .ToArray();
        }

        private static string GetDetection(string line)
        {
            return line.Substring("DETECTION ".Length).Trim();
        }

        /// <summary>
        /// Takes the row for the 1-based cycle, reads its aprog id, and finds dataId among that
        /// aprog's names; the value sits at the same position after the id. For example, names
        /// [Flow, Time] and row [Wash, 30, 60] give "60" for "Time". Returns null for unknown names
        /// or short rows.
        /// </summary>
        public string GetParameterValue(short cycleNumber, string dataId)
        {
            if (cycleNumber > _cycleParameters.Count)
            {
                return null;
            }

            string[] cycleParameters = _cycleParameters[cycleNumber - 1];
            // The indexer throws KeyNotFoundException when the row's aprog id was never defined.
            string[] parameterNames = _idToParameterNames[cycleParameters.First()];
            string[] parameterValues = cycleParameters.Skip(1).ToArray();

            for (int i = 0; i < parameterNames.Length; i++)
            {
                if (string.Equals(parameterNames[i], dataId, StringComparison.Ordinal))
                {
                    return i < parameterValues.Length ? parameterValues[i]?.Trim() : null;
                }
            }

            return null;
        }
        private readonly Dictionary<string, string[]> _idToParameterNames = new Dictionary<string, string[]>();
        private readonly List<string[]> _cycleParameters = new List<string[]>();
    }
}
