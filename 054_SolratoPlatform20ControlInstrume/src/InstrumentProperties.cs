/*
 * Describes the connected instrument: its type, id, simulator flag, startup exit codes joined into
 * one comma-separated string, and options. The constructors fill the values from connection data
 * or from explicit arguments. ParseInstrumentInitiationOutput can then overwrite them from
 * key=value text sent by the instrument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public class InstrumentProperties
    {
        public string InstrumentType { get; private set; } = "";
        public string StartupExitCodes { get; private set; } = "";
        public IEnumerable<string> Options { get; private set; } = Enumerable.Empty<string>();

        internal InstrumentProperties()
        {
        }

        internal InstrumentProperties(ConnectionData connectionData)
        {
            InstrumentType = connectionData.InstrumentType;
            InstrumentId = (int)connectionData.InstrumentId;
            IsSimulator = connectionData.IsSimulator;
            // Each exit code becomes its enum name, so [ConnectionLostError] gives
            // "ConnectionLostError". Options stays empty on this path.
            string[] codes = Array.ConvertAll(connectionData.StartupExitCodes, (ExitCode ec) => ec.ToString());
            StartupExitCodes = string.Join(",", codes);
        }

        internal InstrumentProperties(string instrumentType, int instrumentId, bool isSimulator, string startupExitCodes)
        {
            InstrumentType = instrumentType;
            InstrumentId = instrumentId;
            IsSimulator = isSimulator;
            StartupExitCodes = startupExitCodes;
        }

        public int InstrumentId { get; private set; }

        public bool IsSimulator { get; private set; }

        /// <summary>
        /// Each key is found case-insensitively, and its value runs to the end of that line. A
        /// missing key keeps the old value, except Options, which is reset to empty when IFCType is
        /// absent or blank. A non-integer InstrumentId makes int.Parse throw, and a simulator value
        /// other than true or false, in any case, throws InvalidCastException.
        /// </summary>
        public void ParseInstrumentInitiationOutput(string instrumentOutput)
        {
            string result;

            if (InstrumentHelper.GetInstrumentOutputItem(instrumentOutput, "InstrumentId=", out result))
            {
                InstrumentId = int.Parse(result, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
            }

            if (InstrumentHelper.GetInstrumentOutputItem(instrumentOutput, "InstrumentType=", out result))
            {
                InstrumentType = result;
            }

            if (InstrumentHelper.GetInstrumentOutputItem(instrumentOutput, "InstrumentSimulator=", out result))
            {
                if (!Boolean.TryParse(result, out var isSimulator))
                {
                    throw new InvalidCastException("It was not possible to determine if this is a simulated instrument");
                }

                IsSimulator = isSimulator;
            }

            if (InstrumentHelper.GetInstrumentOutputItem(instrumentOutput, "IFCType=", out result) &&
                !string.IsNullOrWhiteSpace(result))
            {
                // The single IFCType value is the only option recorded.
                Options = new string[] { result.Trim() };
            }
            else
            {
                Options = Enumerable.Empty<string>();
            }

            if (InstrumentHelper.GetInstrumentOutputItem(instrumentOutput, "StartupExitCodes=", out result))
            {
                StartupExitCodes = result;
            }
        }
    }
}
