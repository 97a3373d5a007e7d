namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    using Solrato.Platform20.Control.MethodRun.Exceptions;
    using Solrato.Platform20.Control.MethodRun.InstrumentCommands;

    /// <summary>
    /// Service class used to process the unprocessed data returned by the Read Dip command.
    /// </summary>
    internal class ReadDipDataProcessor
    {
        /// <summary>
        /// Group 1 is the whole curve header (an "r" number plus optional ";"-separated fields) and
        /// group 3 is the run of digits, minus signs and whitespace after "=", which becomes the
        /// first diode values of the new curve.
        /// </summary>
        private static Regex _dipHeaderRegex = new Regex(@"^([rR]\d+([\;]\w[^\;]*)*)=([\d\-\s]+)", RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Matches continuation lines made only of digits, minus signs and whitespace; these extend
        /// the curve most recently started by a header line.
        /// </summary>
        private static Regex _dipDataRegex = new Regex(@"^[\d-\s]+$", RegexOptions.Compiled | RegexOptions.Singleline);
        private InstrumentStringTable _stringTable;
        private Dip _currentDip;
        private DipHeaderData _headerData;
        private List<Dip> _dipList = new List<Dip>();

        internal DipHeaderData Header
        {
            get { return this._headerData; }
        }

        internal int NumberOfDips
        {
            get { return this._dipList.Count; }
        }

        internal Dip CurrentDip
        {
            get { return this._currentDip; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadDipDataProcessor"/> class.
        /// </summary>
        /// <param name="stringTable">The table of instrument strings, needed to parse a few headers from the instrument.</param>
        public ReadDipDataProcessor(InstrumentStringTable stringTable)
        {
            this._stringTable = stringTable;
        }

        /// <summary>
        /// Adds a piece of data from the instrument, inserting it into the overall Read Dip result as apropriate.
        /// </summary>
        /// <param name="cycleNumber">The cycle number. This is required to be able to populate the DipHeaderData.CycleNumber property. Because of buffering this property can not be populated here.</param>
        /// <param name="rawUnprocessedData">A piece of data from the instrument, inserting it into the overall Read Dip result as apropriate.</param>
        /// <returns>DipReadyEventArgs if all data for one dip reading is received, otherwise null.</returns>
        public Solrato.Platform20.Control.MethodRun.EventArgs.DipReadyEventArgs AddDipData(int cycleNumber, string rawUnprocessedData)
        {
            // A "NewDip>" line starts a new reading: the header is replaced and the dip list is
            // cleared, so any curves not yet reported by an end marker are discarded.
            if (rawUnprocessedData.StartsWith("NewDip>", StringComparison.OrdinalIgnoreCase))
            {
                this.HandleNewDipReading(cycleNumber, rawUnprocessedData.Substring("NewDip>".Length));
                return null;
            }
            if (rawUnprocessedData.StartsWith("%END_OF_DATA", StringComparison.OrdinalIgnoreCase))
            {
                return this.DipReady();
            }

            //parse dip reading header and dip data and build data structure.
            Match m = _dipHeaderRegex.Match(rawUnprocessedData);
            if (m.Success)
            {
                GroupCollection groups = m.Groups;
                this.HandleNewDipCurve(groups[1].Value, groups[3].Value);
            }
            else if (_dipDataRegex.IsMatch(rawUnprocessedData))
            {
                // Data lines arriving before any curve header, or after a reading has been
                // reported, are dropped silently.
                if (this._currentDip != null)
                {
                    this._currentDip.AddDiodeValues(rawUnprocessedData);
                }
            }

            return null;
        }

        private Solrato.Platform20.Control.MethodRun.EventArgs.DipReadyEventArgs DipReady()
        {
            // Returning null here means a repeated end marker produces no second event for the
            // same reading.
            if (this._headerData == null)
            {
                // We have already sent a DipReady, no new data has been received since then.
                return null;
            }

            // The event is built from the live list, and the list is cleared right after, so the
            // event args must take their own copy of the dips if they keep them.
            var e = new Solrato.Platform20.Control.MethodRun.EventArgs.DipReadyEventArgs(this._headerData, this._dipList);

            this._headerData = null;
            this._currentDip = null;
            this._dipList.Clear();

            return e;
        }

        private void HandleNewDipReading(int cycleNumber, string argumentString)
        {
            // The header must hold exactly three whitespace-separated fields: a string table
            // index, a read source (APROG or other) and a correction mode name.
            string[] datapoints = argumentString.Split(Common.WhiteSpaceArray, StringSplitOptions.RemoveEmptyEntries);

            if (datapoints.Length != 3)
            {
                throw new MethodRunException(MethodRunExitCode.ReadDipHeaderInvalidNumberOfArgs, "Invalid number of arguments received in READDIP header: " + argumentString);
            }

            // A non-numeric index throws a FormatException here rather than a MethodRunException.
            int stringPoolIndex = int.Parse(datapoints[0], System.Globalization.NumberFormatInfo.InvariantInfo);
            string sensorSpot = this._stringTable.GetString(stringPoolIndex);

            bool aprog = datapoints[1].Equals("APROG", StringComparison.OrdinalIgnoreCase);
            ReadDipCorrection correction;

            // The correction mode is matched to the enum name without regard to case; only
            // Normalized sets the header's normalized flag.
            if (!Enum.TryParse<ReadDipCorrection>(datapoints[2], true, out correction))
            {
                throw new MethodRunException(MethodRunExitCode.ReadDipHeaderInvalidCorrectionMode, FormattableString.Invariant($"Invalid dip data correction mode received in READDIP header: arg=\"{datapoints[2]}\", header=\"{argumentString}\""));
            }

            this._headerData = new DipHeaderData(cycleNumber, aprog, sensorSpot, (correction == ReadDipCorrection.Normalized));
            this._dipList.Clear();
            this._currentDip = null;
        }

        private void HandleNewDipCurve(string dipHeader, string diodeValues)
        {
            // A curve header before any "NewDip>" line, or after the reading was already reported,
            // aborts the run with this exit code.
            if (this._headerData == null)
            {
                throw new Solrato.Platform20.Control.MethodRun.Exceptions.MethodRunException(MethodRunExitCode.DipDataReceivedWithoutReadDipHeader, "Dip data received without READDIP header: " + dipHeader);
            }

            var dip = new Dip(this._headerData.IsNormalized, dipHeader);

            // The cycle time comes from the curve header only for APROG readings; a later curve
            // with a time overwrites an earlier one.
            if (dip.TimeInCycle != null && this._headerData.IsReadFromAProg)
            {
                //Only aprog read dips contain the cycletime in the dip header, so if we have a header with a cycletime it is aprog and we can set it safely
                this._headerData.CycleTime = dip.TimeInCycle;
            }

            this._dipList.Add(dip);
            // Becomes the target for following data-only lines until the next curve header or the
            // end of the reading.
            this._currentDip = dip;
            dip.AddDiodeValues(diodeValues);
        }
    }
}
