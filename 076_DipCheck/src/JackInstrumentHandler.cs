using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace DipCheck
{
    [System.CLSCompliant(false)]
    public class JackInstrumentHandler : IInstrumentSpecific
    {
        /// <summary>
        /// Starts at 1 and is replaced by Init; only read back through GetBinning here.
        /// </summary>
        protected int _binning;                     //!< Current binning value (AdRowWidth config)
        /// <summary>
        /// Remembered at Init so Close can write the configured row width back to the instrument.
        /// </summary>
        private int _binningFromConfig;             //!< Last known binning value per config (AdRowWidth config)
        protected string _loadingMessage;
        private Dictionary<string, string> _commandMap;
        protected int _detectorMaxRow;
        
        public int GetBinning()
        {
            return this._binning;
        }
        
        public string GetCommand(string command)
        {
            return _commandMap[command];
        }

        public string GetSetIntensityCommando(string intensityToSet)
        {
            return "LedSet " + intensityToSet.Trim() + " -d";
        }

        public string GetDetectorViewMonitorCommand(Settings settings)
        {
            return "RawdataMonitor -wbinary";
        }


        /**
         * @brief Restore config (if necessary) and close connection to JACK
         * @param sender The InstrumentLink object instance
         * 
         * @ingroup InstrumentAPI 
         */
        public virtual void Close(object sender)
        {
            ((Solrato.InstrumentCommunication.InstrumentLink)(sender)).QueueCommand("config [Detection]AdRowWidth=" + this._binningFromConfig.ToString());
        }

        /**
         * @brief Get command list to FETCH imse chip dip-data and reset powermode, run during run and all non-bind dips
         * @param settings AD convertor object instance
         * @return Commands generated
         * 
         * @ingroup InstrumentAPI  
         */
        public virtual System.Collections.ArrayList GetCommandoDipCheck(Settings settings)
        {
            string RowCommand;
            string Rows = "";
            ArrayList commandList = new ArrayList();
            int count = 0;
            // Each rawdata command asks for at most this many rows; the rows are split into
            // batches of that size.
            int noOfAdConverters = settings.AdConverters; 

            if ((settings.ReadFormat) == ReadFormat.Normalized){
                // Normalized reads are further capped by the application setting
                // maxNoOfNormalizedRows.
                noOfAdConverters = Math.Min(noOfAdConverters, Convert.ToInt32(DipCheck.My.MySettingsProperty.Settings.maxNoOfNormalizedRows));
            }

            switch (settings.ReadMode)    // Ait and fd used for FC1 different amount of noOfAdConverters  
            {
                case ReadMode.IfcRows:
                    {
                        commandList.Add("rawdata -n m" + GetCommandoFlag(settings));
                        break;
                    }
                // Batches every row in the spot map, e.g. 10 rows with 4 converters give "rawdata
                // -n 1,2,3,4", "5,6,7,8", "9,10". A converter count of zero or less never matches
                // count, so all rows go into one command.
                case ReadMode.AllRows:
                    {
                        RowCommand = "rawdata -n ";
                        foreach (RowData datarad in settings.SpotMapTable)
                        {
                            count = count + 1;
                            Rows = Rows + datarad.Row.ToString() + ",";
                            if (count == noOfAdConverters)
                            {
                                commandList.Add(RowCommand + Rows.TrimEnd(',') + GetCommandoFlag(settings));
                                count = 0;
                                Rows = "";
                            }
                        }
                        // Sends the last partial batch; an empty spot map produces no command.
                        if (Rows.Length > 0)
                        {
                            commandList.Add(RowCommand + Rows.TrimEnd(',') + GetCommandoFlag(settings));
                        }
                        break;
                    }
                // Same batching as AllRows but only over rows flagged Selected; with nothing
                // selected the list stays empty.
                case ReadMode.SelectedRows1:
                case ReadMode.SelectedRows2:
                case ReadMode.SelectedRows3:
                    {
                        RowCommand = "rawdata -n ";
                        foreach (RowData datarad in settings.SpotMapTable)
                        {
                            if (datarad.Selected == true)
                            {
                                count = count + 1;
                                Rows = Rows + datarad.Row.ToString() + ",";
                                if (count == noOfAdConverters)
                                {
                                    commandList.Add(RowCommand + Rows.TrimEnd(',') + GetCommandoFlag(settings));
                                    count = 0;
                                    Rows = "";
                                }
                            }
                        }
                        if (Rows.Length > 0)
                        {
                            commandList.Add(RowCommand + Rows.TrimEnd(',') + GetCommandoFlag(settings));
                        }
                        break;
                    }
                case ReadMode.RowsDuringRun:
                    { 
                        // This command gets no format flag, unlike the other modes.
                        commandList.Add("rawdata -n C");
                    break;
                    }
            }
            return commandList;
        }

        /**
         * @brief Change binning in settings to the specific value per rules related to JACK (divide InstMax by binning)
         * @param binning Binning value to use
         * @param settings [IN][OUT] Settings object instance
         * 
         * @ingroup InstrumentAPI  
         */
        public virtual void ChangeBinning(int binning, ref Settings settings)
        {
            settings.LogicalRowMin = 1;
            // Uses integer floor division, e.g. DetectorRowMax 100 with binning 3 gives 33 logical
            // rows. A binning of zero throws DivideByZeroException. The spot map is rebuilt
            // afterwards, which drops earlier selections.
            settings.LogicalRowMax = (int)Math.Floor((decimal)settings.DetectorRowMax / binning);
            AddBobSpotMapRows(settings);
        }

        /**
         * @brief Get physical/detector size corresponding to a logical size 
         * @param detectorRow Size at display
         * @returns Size at detector
         * 
         * @ingroup InstrumentAPI  
         */
        public virtual int GetLogicalRow(int detectorRow)
        {
            // For this handler logical and detector rows are the same, so both conversions return
            // their input.
            return detectorRow;
        }

        /**
         * @brief Get display size corresponding to a physical/detector size 
         * @param detectorRow Size at detector
         * @returns Size at display
         * @ingroup InstrumentAPI 
         */
        public virtual int GetDetectorRow(int logicalRow)
        {
            return logicalRow;
        }

        /**
         * @brief Initialize JACK instrument for Detector View
         * @param settings Settings parameter instance 
         * @returns Void 
         * @ingroup InstrumentAPI 
         */
        public void Init(Settings settings)
        {
            this._binning = settings.AdRowWidth;
            this._binningFromConfig = this._binning;
        }


        /**
         * @brief Constructor
         * @returns Void 
         * @ingroup InstrumentAPI 
         */
        public JackInstrumentHandler(){
            this._binning = 1;
            this._binningFromConfig = this._binning;
            this._loadingMessage = "";

            this._commandMap = new Dictionary<string, string>();
            this._commandMap.Add("GetLedLastCurrent", "config [Detection]LedLastCurrent");
            this._commandMap.Add("GetActualIntensity", "Status LedIntensity");
            // Keys not listed here make GetCommand throw KeyNotFoundException.
            this._commandMap.Add("AutomaticLight", "LedSet m -v"); 
            this._commandMap.Add("GetMaxLedLastCurrent", "Status LEDMaxCurrent -i");
        }


        public virtual System.Collections.ArrayList GetCommandoDipDetectorView(Settings settings)
        {
            return GetCommandoDipCheck(settings);
        }


        /**
         * @brief Get monitoring command handling for Detector View
         * @param settings AD convertor object instance   
         * @returns Command string
         * 
         * @ingroup InstrumentAPI 
         */
        protected virtual string GetCommandoFlag(Settings settings)
        {
            string noOfNormalizedDipsCommand = "";  // If the quickdrop is normalized
            // Normalized reads append " -u"; every other format adds nothing.
            if (settings.ReadFormat == ReadFormat.Normalized){
                noOfNormalizedDipsCommand = " -u";
            }
            return noOfNormalizedDipsCommand;
        }

        /**
         * @brief Handle JACK output
         * @param sender [IN] Sender parameter
         * @param e [IN] Output event argument
         * @param settings [IN][OUT] Settings object instance
         * @returns Void 
         * @ingroup InstrumentAPI 
         */
        public virtual void SpotMapLinkJACKOutPutHandler(object sender, Solrato.InstrumentCommunication.EventArgs.OutputEventArgs e, Settings settings)
        {
        }


        /**
         *
         * @brief Add and select rows for JACK instruments (Solrato 3000, T100 & T200 & S51)
          * @param settings Settings pointer object
          * @returns Void 
         * @ingroup InstrumentAPI
          */
        public void AddAndSelectRows(Settings settings)
        {
            AddBobSpotMapRows(settings);
        }

        /**
         * @brief Add rows to settings for JACK instruments (Solrato 3000, T100 & T200 & S51)
         * @param settings [IN][OUT] Settings object instance
         * @returns Void
         * @ingroup InstrumentAPI 
         */
        protected void AddBobSpotMapRows(Settings settings)
        {
            RowData spotMapRow;

            // Rebuilds the whole table, so selections and flow cells set before are lost.
            settings.SpotMapTable.Clear();

            int rowMin = settings.LogicalRowMin;
            int rowMax = settings.LogicalRowMax;
          
            for (int i = rowMin; i <= rowMax; i++)
            {
                spotMapRow = new RowData();
                spotMapRow.Row = i;
                spotMapRow.Spot = 0;
                // A row listed in CalibRows gets a 1-based FlowCell from its position in that
                // array and is preselected, e.g. CalibRows {"5","12"} gives row 12 FlowCell 2.
                // Throws if CalibRows is null.
                if (Array.IndexOf(settings.CalibRows, i.ToString()) != -1)
                {
                    spotMapRow.FlowCell = Array.IndexOf(settings.CalibRows, i.ToString()) + 1;
                    spotMapRow.Selected = true;
                }
                else
                {
                    // Rows not in CalibRows keep FlowCell 0.
                    spotMapRow.Selected = false;
                }
                settings.SpotMapTable.Add(spotMapRow);
            }
        }
    }

}
