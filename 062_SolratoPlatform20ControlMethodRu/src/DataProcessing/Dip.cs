/*
 * Holds one dip read from the instrument: the constructor parses a semicolon-separated header
 * whose fields are marked by a leading letter, and AddDiodeValues then appends the integer
 * readings. The row is required. Channel, flow cell, spot name and time in cycle are optional and
 * stay null when absent, but a field that is present and cannot be parsed throws
 * MethodRunException with an exit code for that field. ToString summarizes the header and the
 * number of values collected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Control.MethodRun.Exceptions;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    public class Dip
    {
        /// <summary>
        /// Grows with each AddDiodeValues call and is exposed read-only through DiodeValues.
        /// </summary>
        private readonly List<int> _diodeValueList = new List<int>();

        // -------------------------------------------------------------------------
        public Dip(bool isNormalized, string dipHeaderData)
        {
            IsNormalized = isNormalized;

            // Empty tokens are dropped, so "R3;;K2" yields two tokens.
            var tokens = dipHeaderData.Split(new[]{';'}, StringSplitOptions.RemoveEmptyEntries);

            // Each field is taken from the first token that starts with its letter, ignoring case,
            // so "r3" gives row 3.
            var diodeRowString = tokens.FirstOrDefault(t => t.StartsWith("R", StringComparison.OrdinalIgnoreCase))?.Substring(1);
            if (int.TryParse(diodeRowString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var diodeRow))
            {
                DiodeRow = diodeRow;
            }
            else
            {
                // A missing R token and a non-integer row both end here, because TryParse fails on
                // null.
                throw new MethodRunException(MethodRunExitCode.InvalidDipHeaderMissingDiodeRow, "Missing diode row in dip header: " + dipHeaderData);
            }

            var channelString = tokens.FirstOrDefault(t => t.StartsWith("K", StringComparison.OrdinalIgnoreCase))?.Substring(1);
            // Without a K token, FlowChannel stays null.
            if (channelString != null)
            {
                if (int.TryParse(channelString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var flowChannel))
                {
                    FlowChannel = flowChannel;
                }
                else
                {
                    throw new MethodRunException(MethodRunExitCode.InvalidDipHeaderBadChannel, "Bad channel in dip header: " + dipHeaderData);
                }
            }

            var flowCellString = tokens.FirstOrDefault(t => t.StartsWith("C", StringComparison.OrdinalIgnoreCase))?.Substring(1);
            if (flowCellString != null)
            {
                if (int.TryParse(flowCellString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var flowCell))
                {
                    FlowCell = flowCell;
                }
                else
                {
                    throw new MethodRunException(MethodRunExitCode.InvalidDipHeaderBadFlowCell, "Bad flow cell in dip header: " + dipHeaderData);
                }
            }

            SpotName = tokens.FirstOrDefault(t => t.StartsWith("D", StringComparison.OrdinalIgnoreCase))?.Substring(1);
            // A spot name that is empty or whitespace, as from a bare "D" token, is stored as
            // null.
            if (string.IsNullOrWhiteSpace(SpotName))
            {
                SpotName = null;
            }

            var timeInCycleString = tokens.FirstOrDefault(t => t.StartsWith("W", StringComparison.OrdinalIgnoreCase))?.Substring(1);
            if (timeInCycleString != null)
            {
                // Parsed with the invariant culture, so "12.5" always means twelve and a half.
                if (float.TryParse(timeInCycleString, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var timeInCycle))
                {
                    TimeInCycle = timeInCycle;
                }
                else
                {
                    throw new MethodRunException(MethodRunExitCode.InvalidDipHeaderBadTimeInCycle, "Bad time in cycle in dip header: " + dipHeaderData);
                }
            }
        }

        // -------------------------------------------------------------------------
        public bool IsNormalized { get; private set; }
        public int DiodeRow { get; private set; }
        public int? FlowChannel { get; private set; }
        public int? FlowCell { get; private set; }
        public string SpotName { get; private set; }
        public float? TimeInCycle { get; private set; }
        public IReadOnlyList<int> DiodeValues => _diodeValueList.AsReadOnly();

        // -------------------------------------------------------------------------
        internal void AddDiodeValues(string diodeValueList)
        {
            // Values are split on Common.SpaceArray with empty entries dropped; a non-integer
            // token throws FormatException, and the values parsed before it in the same call stay
            // added.
            string[] diodeValueStrings = diodeValueList.Split(Common.SpaceArray, StringSplitOptions.RemoveEmptyEntries);
            foreach (var valueString in diodeValueStrings)
            {
                _diodeValueList.Add(int.Parse(valueString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo));
            }
        }

        // -----------------------------------------------------------------------------
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("DiodeRow=");
            sb.Append(DiodeRow);
            if (FlowChannel.HasValue)
            {
                sb.Append(", Channel=");
                sb.Append(FlowChannel.GetValueOrDefault());
            }
            if (FlowCell.HasValue)
            {
                sb.Append(", FlowCell=");
                sb.Append(FlowCell.GetValueOrDefault());
            }

            if (SpotName != null)
            {
                sb.Append(", SpotName=");
                sb.Append(SpotName);
            }
            sb.Append(", IsNormalized=");
            sb.Append(IsNormalized ? "true" : "false");
            sb.Append(" Count=");
            sb.Append(_diodeValueList.Count);
            return sb.ToString();
        }
    }
}
