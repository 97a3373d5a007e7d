/*
 * Builds rawdata command lines for an IMSE detector and keeps a map from physical detector rows to
 * consecutive logical rows. ChangeBinning stores the binning and calls AddSpotMapRows, which
 * rebuilds the settings' spot map table and the row map. GetRows later reads that table and the
 * same binning. GetCommandoDipCheck picks a command shape from the read mode, and GetRows splits
 * the chosen rows into several commands that respect per-port and per-command row limits. Commands
 * end with a flag that adds binning and amplification when both are set.
 */
using DipCheck.My;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 1591

namespace DipCheck
{
    [System.CLSCompliant(false)]
    public partial class JackIMSEInstrumentHandler : JackInstrumentHandler
    {
        /// <summary>
        /// Creates the row map empty, so both row lookups return -1 until a rebuild fills it.
        /// </summary>
        public JackIMSEInstrumentHandler() : base()
        {
            _detectorRowToLogicalMap = new Dictionary<int, int>();
        }

        new public void Init(Settings settings)
        {
            base.Init(settings);
        }

        /// <summary>
        /// The detector view uses the same command list as the dip check.
        /// </summary>
        public override ArrayList GetCommandoDipDetectorView(Settings settings)
        {
            return GetCommandoDipCheck(settings);
        }

        public override ArrayList GetCommandoDipCheck(Settings settings)
        {
            // Stays null unless a row-based mode fills it, so the final ?? prefers it over the
            // single-command list; an unlisted mode returns an empty list.
            ArrayList list = default(ArrayList);
            ArrayList rows = new ArrayList();

            switch (settings.ReadMode)
            {
                case ReadMode.IfcRows:
                    rows.Add("rawdata -n m" + GetCommandoFlag(settings));
                    break;

                case ReadMode.AllRows:
                    list = GetRows(settings, true);
                    break;

                case ReadMode.SelectedRows1:
                case ReadMode.SelectedRows2:
                case ReadMode.SelectedRows3:
                    list = GetRows(settings, false);
                    break;

                case ReadMode.RowsDuringRun:
                    // Run-time reading sends a fixed command without the flag suffix.
                    rows.Add("rawdata -n C");
                    break;
                default:
                    break;
            }

            return list ?? rows;
        }

        protected override string GetCommandoFlag(Settings usedSettings)
        {
            string flag = base.GetCommandoFlag(usedSettings);
            // Appends only when both values are set; -1 in either leaves the base flag unchanged.
            // E.g. binning 3 and amplification 2 add " -k3 -f2".
            if (!(_binning == -1) & !(usedSettings.Amplification == -1))
            {
                flag = flag + " -k" + _binning.ToString() + " -f" + usedSettings.Amplification.ToString();
            }

            return flag;
        }

        /// <summary>
        /// Uses the same condition as GetCommandoFlag but adds only the amplification part, and
        /// returns an empty string otherwise.
        /// </summary>
        protected string GetDetectorMonitorBinningCompensationFlag(Settings usedSettings)
        {
            string flag = "";

            if (!(_binning == -1) & !(usedSettings.Amplification == -1))
            {
                flag = flag + " -f" + usedSettings.Amplification.ToString();
            }

            return flag;
        }

        /// <summary>
        /// Turns spot map rows into one or more rawdata commands, each with sorted row numbers and
        /// the command flag; useAll false keeps only selected rows. It works on a copy of the
        /// table, so removals here leave settings.SpotMapTable unchanged.
        /// </summary>
        private ArrayList GetRows(Settings settings, bool useAll)
        {
            string prefix;
            string rows = "";
            ArrayList output = new ArrayList();

            // Prefix för rawdata-kommandot
            prefix = "rawdata -n ";

            int prefixLength = default;
            // Caps the rows per command; normalized reading is capped further by an application
            // setting.
            int noOfRows = settings.AdConverters;

            if (settings.ReadFormat == ReadFormat.Normalized)
            {
                noOfRows = Math.Min(noOfRows, MySettingsProperty.Settings.maxNoOfNormalizedRows);
            }

            var allRows = new ArrayList(settings.SpotMapTable);
            int noRowsPerPort = MySettingsProperty.Settings.noRowsPerPort;
            int noOfPorts = MySettingsProperty.Settings.noOfIMSEPorts;
            int i = 0, rowNumberInt;
            RowData firstRowData;

            //Beräkna max antal dioder som kan läsas ut på respektive port. 
            int binnigCountLeds;
            // A binning divisible by three counts as groups of three. E.g. binning 6 gives 2,
            // while binning 4 stays 4.
            if (_binning % 3 == 0) // check if given binning is in 3pack 
            {
                binnigCountLeds = (int)Math.Floor((double)(_binning / 3d));
            }
            else
            {
                binnigCountLeds = _binning;
            }
            // Rows per port per command are limited by the time budget: ADC frequency times cycle,
            // split over AdScans+1 scans, divided by binnigCountLeds times ImsePixelCount, and
            // capped by maxNoRowsPerPort. E.g. a budget of 20000 over 5 scans gives 4000; at 1000
            // per row that is 4.
            int maxRowsPerPort = Math.Min(MySettingsProperty.Settings.maxNoRowsPerPort, (int)Math.Floor((double)(MySettingsProperty.Settings.ADCFreq_kHz * settings.AdCycle / (settings.AdScans + 1) / (binnigCountLeds * ImsePixelCount))));

            // Zero means not even one row fits the budget, so no command could be built.
            if (maxRowsPerPort == 0)
            {
                throw new ArgumentOutOfRangeException("AdScans to high");
            }

            //Ta bort de rader som ska filtreras bort
            if (!useAll)
            {
                // Removes unselected rows in place; i only advances when a row is kept.
                while (i < allRows.Count)
                {
                    if (((RowData)allRows[i]).Selected)
                    {
                        i = i + 1;
                    }
                    else
                    {
                        allRows.RemoveAt(i);
                    }
                }
            }

            //sammanställ rawdata-kommando för alla rader
            i = 0;
            bool foundRow;
            // Each pass builds one command. For each of maxRowsPerPort slots it takes at most one
            // row per port, so a command holds at most maxRowsPerPort rows per port band and at
            // most noOfRows rows in total.
            while (allRows.Count > 0)
            {
                ArrayList sortArr = new ArrayList();

                for (int maxRows = 1; maxRows <= maxRowsPerPort; maxRows++)
                {
                    for (int port = 1; port <= noOfPorts; port++)
                    {
                        foundRow = false;
                        // Scans from i for the next row in this port's band
                        // (noRowsPerPort*(port-1), noRowsPerPort*port] and removes it once taken;
                        // other rows are stepped over and left for later ports or passes.
                        while (!foundRow & i < allRows.Count & prefixLength < noOfRows)
                        {
                            firstRowData = (RowData)allRows[i];
                            rowNumberInt = firstRowData.Row;
                            // Negative row numbers and rows above the last port band are dropped
                            // without being counted, so they never show up in a command.
                            if (rowNumberInt < 0 | rowNumberInt > noRowsPerPort * noOfPorts)
                            {
                                allRows.RemoveAt(i);
                            }
                            else if (rowNumberInt > noRowsPerPort * (port - 1) & rowNumberInt <= noRowsPerPort * port & (useAll | firstRowData.Selected))
                            {
                                allRows.RemoveAt(i);
                                prefixLength = prefixLength + 1;
                                sortArr.Add(rowNumberInt);
                                foundRow = true;
                            }
                            else
                            {
                                i = i + 1;
                            }
                        }

                        // Wraps the scan back to the start for the next port once the end is
                        // reached.
                        if (i >= allRows.Count)
                            i = 0;
                    }

                    i = 0;
                }

                // E.g. 10 rows per port, 2 ports and one slot with rows 3, 15, 4, 25: 25 is
                // dropped, the first pass takes 3 and 15 for "rawdata -n 3,15" plus flag, and the
                // second pass takes 4.
                sortArr.Sort();
                foreach (int row in sortArr)
                    rows = rows + row + ",";

                output.Add(prefix + rows.TrimEnd(',') + GetCommandoFlag(settings));
                // Resets the row count and row text for the next command.
                prefixLength = 0;
                rows = "";
            }

            if (rows.Length > 0)
                output.Add(prefix + rows.TrimEnd(',') + GetCommandoFlag(settings));

            return output;
        }

        /// <summary>
        /// Returns the first calibration row inside the bin row to row+_binning-1, or row itself
        /// when none falls inside. E.g. binning 3, row 4 and calibration rows {5} return 5.
        /// </summary>
        private int GetCalibRowIfInside(int row, int[] calibRows)
        {
            for (int j = row, loopTo = row + _binning - 1; j <= loopTo; j++)
            {
                if (Array.IndexOf<int>(calibRows, j) != -1)
                    return j;
            }
            return row;

        }

        public string GetDetectorViewMonitorCommand(Settings settings)
        {
            return base.GetDetectorViewMonitorCommand(settings);
        }

        /// <summary>
        /// Looks up the key by its value. AddSpotMapRows assigns each logical number once, so at
        /// most one key matches; -1 means unknown.
        /// </summary>
        public override int GetDetectorRow(int logicalRow)
        {
            if (_detectorRowToLogicalMap.ContainsValue(logicalRow))
                return _detectorRowToLogicalMap.Where(kp => kp.Value == logicalRow).Select(kp => kp.Key).First();
            else
                return -1;
        }

        public override int GetLogicalRow(int detectorRow)
        {
            if (_detectorRowToLogicalMap.ContainsKey(detectorRow))
              return _detectorRowToLogicalMap[detectorRow];
            else
               return -1;
        }

        /// <summary>
        /// _binning must be set before AddSpotMapRows, which steps through detector rows by it; the
        /// rebuild then sets LogicalRowMax to the new count.
        /// </summary>
        public override void ChangeBinning(int binning, ref Settings settings)
        {
            settings.LogicalRowMin =  1;
            settings.LogicalRowMax = _detectorRowToLogicalMap.Count;
            _binning = binning;
            AddSpotMapRows(settings);
        }

        public override void Close(object sender)
        {
            base.Close(sender);
        }

        /// <summary>
        /// Rebuilds the spot map table and the row map from scratch, with one RowData per bin
        /// numbered 1, 2, 3 as logical rows.
        /// </summary>
        protected void AddSpotMapRows(Settings settings)
        {
            settings.SpotMapTable.Clear();
            _detectorRowToLogicalMap.Clear();

            // Converts the calibration rows to integers for GetCalibRowIfInside.
            int[] calibRows = new int[settings.CalibRows.Length - 1 + 1];
            int i;

            int logicalRow;
            for (i = 0; i < calibRows.Length; i++)
                calibRows[i] = Conversions.ToInteger(settings.CalibRows[i]);

            logicalRow = 1;

            // The empty body only moves i up from DetectorRowMin in steps of _binning until it
            // reaches 1, which keeps bins aligned to DetectorRowMin. E.g. min -5 and binning 3
            // give -5, -2, 1.
            for (i = settings.DetectorRowMin; i < 1 & _binning > 0; i += _binning)
            {
            }

            // Stops where a full bin still fits below DetectorRowMax. E.g. max 10 and binning 3
            // give a last start of 8.
            for (; i <= settings.DetectorRowMax - _binning + 1; i += _binning)
            {
                int tempIdx = GetCalibRowIfInside(i, calibRows);
                if (tempIdx > -1)
                {
                    // Moving i to the calibration row shifts the grid. With binning 3, a bin at 1
                    // with calibration row 2 uses row 2, and the next bin starts at 5.
                    i = GetCalibRowIfInside(i, calibRows);
                    var rowData = new RowData();
                    rowData.Row = tempIdx;
                    rowData.Spot = 0;
                    // A row is preselected only when an IFC spot uses it as its diode row; its
                    // channel and flow cell are then copied.
                    var detectionSpot = settings.IfcData.Spots.FirstOrDefault(r => r.DiodeRow == tempIdx);
                    
                    if (detectionSpot != null)
                    {
                        rowData.FlowChannel = detectionSpot.Channel;
                        rowData.FlowCell = detectionSpot.FlowCell;
                        rowData.Selected = true;
                    }
                    else
                    {
                        rowData.Selected = false;
                    }

                    settings.SpotMapTable.Add(rowData);

                    _detectorRowToLogicalMap.Add(tempIdx, logicalRow);
                    logicalRow = logicalRow + 1;
                }
            }

            settings.LogicalRowMax = _detectorRowToLogicalMap.Count;
        }

        public override void SpotMapLinkJACKOutPutHandler(object sender, Solrato.InstrumentCommunication.EventArgs.OutputEventArgs e, Settings settings)
        {
            base.SpotMapLinkJACKOutPutHandler(sender, e, settings);
        }
    }
}
