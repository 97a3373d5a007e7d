using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace DipCheck
{
    #region Enums

    public enum DetectorType : int
    {
        Undefined = 0,
        Imse = 1,
        Theo = 2
    }

    public enum FetchState : int
    {
        OffLine = 0,
        Initiate = 1,
        Working = 2,
        Finished = 3,
        InitiatingFailed = 4,
        InstrumentError = 5
    }

    #endregion

    #region Settings

    /**
     * @brief Settings class for chip setup information
     * @example
     * @include Demo_Settings.cs
     * @ingroup ChartAPI
     */ 
    [System.CLSCompliant(false)]
    public class Settings : System.ICloneable
    {
        /// <summary>
        /// Every int setting that starts out unset holds this value until the instrument output is
        /// mapped.
        /// </summary>
        public const int NonValidValue = -1;    //!< Value denoting the property as not set or invalid 

        #region StateChanged

        public delegate void StateChangedEventHandler(FetchState state);
        private StateChangedEventHandler StateChangedEvent; 
        
        public event StateChangedEventHandler StateChanged
        {
            // Lock-free subscribe: the handler is combined and swapped in with CompareExchange,
            // and the loop retries if another thread changed the list in between, so concurrent
            // adds and removes are not lost.
            add
            {
                StateChangedEventHandler handler = StateChangedEvent;
                StateChangedEventHandler currentHandler;
                do
                {
                    currentHandler = handler;
                    StateChangedEventHandler combinedHandler = (StateChangedEventHandler)System.Delegate.Combine(currentHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref StateChangedEvent, combinedHandler, currentHandler);
                }
                while (!ReferenceEquals(handler, currentHandler));
            }
            remove
            {
                StateChangedEventHandler handler = StateChangedEvent;
                StateChangedEventHandler currentHandler;
                do
                {
                    currentHandler = handler;
                    StateChangedEventHandler removedHandler = (StateChangedEventHandler)System.Delegate.Remove(currentHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref StateChangedEvent, removedHandler, currentHandler);
                }
                while (!ReferenceEquals(handler, currentHandler));
            }
        }
        #endregion

        ArrayList _spotMapTable;                                            //!< Data structure listing well map
        List<CurveSelection> _rowSelections;
        List<CurveSelection> _pixelSelections;
        bool _singleRowSelection;                                           //!< Single or multiple row selection (MSCs only)
        bool _singlePixelSelection;                                         //!< Single or multiple pixel selection (MSCs only)
        ReadMode _readMode;                                                 //!< Type of data to read from JACK
        ReadFormat _readFormat;                                             //!< Format of data (for IMSE the raw or normalized data)
        /// <summary>
        /// The cut box is AdCutLimit x AdCutLimit, e.g. 3 keeps a 3x3 region from the middle of
        /// each well.
        /// </summary>
        int _adCutLimit;                                                    //!< As JACK resolution is higher that the MSC (T100) detector resolution a square adCutLimit * adCutLimit will be cut out 
        int _detectorRowMin;                                                //!< First detector row 
        int _detectorRowMax;                                                //!< Last detector row
        int _logicalRowMin;                                                 //!< First logical row
        int _logicalRowMax;                                                 //!< Last logical row
        int _detectorPixelMin;                                              //!< First detector pixel
        int _detectorPixelMax;                                              //!< Last detector pixel
        int _adRowWidth;                                                    //!< Number of detector rows per logical row
        int _adCycle;                                                       //!< Number of times a measurement is sampled at each data point
        int _adScans;                                                       //!< Number of A/D convertor oversamplings for one flow cell
        string _instrumentId;
        int _ledLastCurrent;                                                //!< The Led LasCurrent to restore
        int _temporaryLedLastCurrent;
        int _amplification;                                                    //!< Computed value used to AD-convertor result 
        int _setFPGA;
        string _subRows;
        bool _pixelSelectionsChanged;
        bool _rowSelectionsChanged;
        int _pixels;                                                           //!< Number of pixels in one imse raw data column
        string _processingUnit;                                                //!< Instrument processing unit type
        int _groupedRowsSingel;                                                //!< User interface
        int _groupedRowsGrouped;                                               //!< User interface
        int _selectedRowMode;                                                  //!< User interface
        private FetchState _fetchState;                                        //!< Current status of running DetectorView process
        private InitMode _initMode;                                            //!< Current for what GUI the dips are created from
        private int _adConverters;
        private string[] _calibRows;
        private string _userDefinedRowsInstrumentType;
        private DetectorType _DetectorType;
        /*!
          \property DetectorType
          \description FC1 detector type either IMSE or THEO
         */
        public DetectorType DetectorType
        {
            get { return this._DetectorType; }
            set { this._DetectorType = value;}
        }

        public int SetFPGA
        {
            get
            {
                int ret = _setFPGA;
                return ret;
            }
            set {_setFPGA = value; }
        }
        public int Amplification
        {
            get
            {
                int ret = _amplification;
                return ret;
            }
            set { _amplification = value; }
        }

        public string UserDefinedRowsInstrumentType
        {
            get { return this._userDefinedRowsInstrumentType; }
            set { this._userDefinedRowsInstrumentType = value; }
        }

        public string SubRows
        {
            get
            {
                string ret = _subRows;
                return ret;
            }
            set { _subRows = value; }
        }

        public bool RowSelectionsChanged
        {
            get { return _rowSelectionsChanged; }
            set { _rowSelectionsChanged = value; }
        }
        public bool PixelSelectionsChanged
        {
            get { return _pixelSelectionsChanged; }
            set { _pixelSelectionsChanged = value; }
        }
        /*!
         \property CalibRows 
         \description
         FC1 calibration rows used for button "Calibration Rows" 
         */
        public string[] CalibRows
        {
            get { return this._calibRows; }
            set { this._calibRows = value; }
        }
        /*!
        \property InstrumentId 
        \description
        FC1 Instrument serial number or Instrument ID from DataExporter
        */
        public string InstrumentId        
        {
            get { return this._instrumentId; }
            set { this._instrumentId = value; }
        }
        /*!
         \property LedLastCurrent 
         \description
         FC1 Led last used current MSC/HC 
         */
        public int LedLastCurrent
        {
            get { return this._ledLastCurrent; }
            set { this._ledLastCurrent = value; }
        }
        public int TemporaryLedLastCurrent
        {
            get { return this._temporaryLedLastCurrent; }
            set { this._temporaryLedLastCurrent = value; }
        }
        /*!
         \property InitMode 
         \description
         Mode (Solrato 3000, T100 or T200) used when deciding rows searched for  
         */
        public InitMode InitMode
        {
            get { return _initMode; }
        }
        /*!
         \property Pixels 
         \description
         Detector pixels
         */
        public int Pixels
        {
            get
            {
                int ret = _pixels;
                return ret;
            }
            set
            {
                _pixels = value;
            }
        }
        public string ProcessingUnit
        {
            get
            {
                string ret = _processingUnit;
                return ret;
            }
            set { _processingUnit = value; }
        }
        /*!
         \property GroupedRowsSingel 
         \description
         For user selections per flowcell MSC (T100) and IFC (T200)  
         */
        public int GroupedRowsSingel
        {
            get
            {
                int ret = _groupedRowsSingel;
                return ret;
            }
            set { _groupedRowsSingel = value; }
        }
        public int GroupedRowsGrouped
        {
            get
            {
                int ret = _groupedRowsGrouped;
                return ret;
            }
            set { _groupedRowsGrouped = value; }
        }
        public int SelectedRowMode
        {
            get
            {
                int ret = _selectedRowMode;
                return ret;
            }
            set { _selectedRowMode = value; }
        }

        /*!
         \property SpotMapTable 
         \description
         Data structure listing well map 
         */
        public ArrayList SpotMapTable
        {
            get
            {
                ArrayList ret = _spotMapTable;
                return ret;
            }
            set { _spotMapTable = value; }
        }

        public List<CurveSelection> CurrentRowSelections
        {
            get { return this._rowSelections; }
            set { this._rowSelections = value; }
        }

        public List<CurveSelection> PixelSelections
        {
            get { return this._pixelSelections; }
            set { this._pixelSelections = value; }
        }

        public bool SingleRowSelection
        {
            get { return _singleRowSelection; }
            set { _singleRowSelection = value; }
        }

        public bool SinglePixelSelection
        {
            get { return this._singlePixelSelection; }
            set { this._singlePixelSelection = value; }
        }


        /*!
         \property ReadMode 
         \description
         Type of data to read from JACK 
         */
        public ReadMode ReadMode
        {
            get
            {
                ReadMode ret = _readMode;
                return ret;
            }
            set { _readMode = value; }
        }
        /*!
         \property ReadFormat 
         \description
         Which read-format to use
         */
        public ReadFormat ReadFormat
        {
            get
            {
                ReadFormat ret = _readFormat;
                return ret;
            }
            set { _readFormat = value; }
        }     

        /*!
         \property AdCutLimit 
         \description
         To select more instrument resolution than is supported by a specific instrument. The value defines the size (adCutLimit x adCutLimit) of the box cut out uniformly from the middle of each well.  
         */
        public int AdCutLimit
        {
            get
            {
                int ret = _adCutLimit;
                return ret;
            }
            set { _adCutLimit = value; }
        }
               
        /*!
         \property AdRowWidth 
         \description
         Instrument binning. Number of instrument rows grouped together to give the resulting data.  
         */
        public int AdRowWidth
        {
            get
            {
                int ret = _adRowWidth;
                return ret;
            }
            set { _adRowWidth = value; }
        }
               
        /*!
         \property AdCycle 
         \description
         Number of times a measurement is sampled at each data point 
         */
        public int AdCycle
        {
            get
            {
                int ret = _adCycle;
                return ret;
            }
            set { _adCycle = value; }
        }

        /*!
         \property AdScans 
         \description
         Number of A/D convertor oversamplings for one flow cell
         */
        public int AdScans
        {
            get
            {
                int ret = _adScans;
                return ret;
            }
            set { _adScans = value; }
        }

        /*!
        \property LogicalRowMin 
        \description
        First logical row 
        */
        public int LogicalRowMin
        {
            get
            {
                int ret = _logicalRowMin;
                return ret;
            }
            set { _logicalRowMin = value; }
        }

        /*!
        \property LogicalRowMax 
        \description
        Last logical row 
        */
        public int LogicalRowMax
        {
            get
            {
                int ret = _logicalRowMax;
                return ret;
            }
            set { _logicalRowMax = value; }
        }

        /*!
        \property DetectorRowMin 
        \description
        First detector row 
        */
        public int DetectorRowMin
        {
            get
            {
                int ret = _detectorRowMin;
                return ret;
            }
            set { _detectorRowMin = value; }
        }

        /*!
        \property DetectorRowMax 
        \description
        Last detector row 
        */
        public int DetectorRowMax
        {
            get
            {
                int ret = _detectorRowMax;
                return ret;
            }
            set {_detectorRowMax = value; }
        }

        public int DetectorPixelMin
        {
            get
            {
                int ret = _detectorPixelMin;
                return ret;
            }
            set { _detectorPixelMin = value; }
        }

        public int DetectorPixelMax
        {
            get
            {
                int ret = _detectorPixelMax;
                return ret;
            }
            set { _detectorPixelMax = value; }
        }

        public FetchState FetchStateOnData
        {
            get
            {
                FetchState ret = this._fetchState;
                return ret;
            }
            set {this._fetchState = value; }
        }

        /// <summary>
        /// Property AdConvertes number of AD-conv used to sample dip data
        /// </summary>
        public int AdConverters
        {
            get { return this._adConverters; }
            set { this._adConverters = value; }
        }

        #region other

        IfcData _IfcData;       //!< FlowCell (IFC) current data for one flowchannel&cell from IMSE chip 

        /*!
        \property IfcData 
        \description
        IFC dip data
        */
        public IfcData IfcData
        {
            get
            {
                return _IfcData;
            }
            set
            {
                _IfcData = value;
            }
        }

        int _VersionDetectionPgm;

        /*!
        \property VersionDetectionPgm 
        \description
        Instrument DetectionPgm Version 
        */
        public int VersionDetectionPgm
        {
            get
            {
                return _VersionDetectionPgm;
            }
            set
            {
                _VersionDetectionPgm = value;
            }
        }


        /*!
        \property IsSolratoKPlatform 
        \description
        Contains string UNO
        */
        public bool IsSolratoKPlatform
        {
            get
            {
                // Matches a processing unit containing "UNO", or a name such as "Solrato 8K",
                // "Solrato 1S+". Throws if ProcessingUnit has been set to null.
                return (_processingUnit.IndexOf("UNO", StringComparison.OrdinalIgnoreCase) != -1 || Regex.IsMatch(_processingUnit, "^Solrato\\s*\\d+[kKsS]\\+?$", RegexOptions.IgnoreCase | RegexOptions.Singleline));
            }
        }

        /*!
        \property HasZynqBasedDetectorBoard 
        \description
        Detection program version is set
        */
        public bool HasZynqBasedDetectorBoard
        {
            get
            {
                // True once a detection program version other than -1 has been assigned.
                return VersionDetectionPgm != -1;
            }
        }

        /// <summary>
        /// Contructor 
        /// </summary>
        /// <param name="initMode"></param>
        public Settings(InitMode initMode)         
        {
            _adCutLimit = NonValidValue;
            _detectorRowMin = NonValidValue;
            _detectorRowMax = NonValidValue;
            _logicalRowMin = NonValidValue;
            _logicalRowMax = NonValidValue;
            _detectorPixelMin = NonValidValue;
            _detectorPixelMax = NonValidValue;
            _adRowWidth = NonValidValue;
            _adCycle = NonValidValue;
            _adScans = NonValidValue;
            _ledLastCurrent = NonValidValue;
            _temporaryLedLastCurrent = NonValidValue;
            _amplification = NonValidValue;
            _setFPGA = NonValidValue;

            // Both flags start true so the first detector view opening treats the selections as
            // changed and reads them.
            _pixelSelectionsChanged = true; // Initialize for first detector view opening.
            _rowSelectionsChanged = true;

            _processingUnit = "";
            _fetchState = FetchState.OffLine;

            DetectorType = DetectorType.Undefined;
            VersionDetectionPgm = NonValidValue;

            // A stored readMode that is not a defined ReadMode value falls back to AllRows.
            if (Enum.IsDefined(typeof(ReadMode), ((ReadMode)DipCheck.My.MySettingsProperty.Settings.readMode)) == true) {
                ReadMode = ((ReadMode)DipCheck.My.MySettingsProperty.Settings.readMode);
            } else {
                ReadMode = ReadMode.AllRows;
            }

            _initMode = initMode;
            _spotMapTable = new ArrayList();
            _rowSelections = new List<CurveSelection>();
            _pixelSelections = new List<CurveSelection>();
            _singleRowSelection = true;
            _singlePixelSelection = true;
            // These assignments come after the NonValidValue block and overwrite the -1 that
            // AdCycle and AdScans were given there. AdRowWidth stays unset.
            _adRowWidth = NonValidValue; // Unset until the instrument output is mapped
            _adCycle = 100;
            _adScans = 400;

           }
        #endregion

        #region Methods

        /// <summary>
        /// Method compare two Dip settings
        /// </summary>
        /// <param name="compareDipsettings"></param>
        /// <returns></returns>
        public bool EqualsTo(Settings compareDipsettings)
        {
            // Compares only the fields that decide which dips are read. Selection lists, row
            // width, logical rows and LED values are left out. A null argument throws.
            if ((this.DetectorType == compareDipsettings.DetectorType) && (AdCutLimit == compareDipsettings.AdCutLimit) && (ReadMode == compareDipsettings.ReadMode) && (ReadFormat == compareDipsettings.ReadFormat) && (DetectorRowMin == compareDipsettings.DetectorRowMin) && (DetectorRowMax == compareDipsettings.DetectorRowMax) && (Pixels == compareDipsettings.Pixels) && (SelectedRowMode == compareDipsettings.SelectedRowMode) && (DetectorPixelMin == compareDipsettings.DetectorPixelMin) && (DetectorPixelMax == compareDipsettings.DetectorPixelMax))    // Comparison used for very fast detector view selection state swithing and for dip reading optimization
            {
                {
                    // The spot maps must have the same length and matching Selected flags at each
                    // index; order matters.
                    if (SpotMapTable.Count == compareDipsettings.SpotMapTable.Count)
                    {
                        for (int i = 0; i <= SpotMapTable.Count - 1; i++)
                        {
                            if (((RowData)SpotMapTable[i]).Selected != ((RowData)compareDipsettings.SpotMapTable[i]).Selected)
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;

        }
        /*!
          \brief Clone Settings
          \description
          FC1 does need Clone in order to save current dip settings   
          */
        public object Clone()
        {
            // MemberwiseClone shares arrays and references, for example CalibRows and IfcData.
            // Only the spot map and the two selection lists get new lists holding cloned items, so
            // editing them does not affect the source. Event subscribers are copied too.
            Settings tmpObject = (Settings)MemberwiseClone();

            if (_spotMapTable != null)
            {
                ArrayList tmp = new ArrayList();
                foreach (RowData rd in _spotMapTable)
                {
                    tmp.Add(rd.Clone());
                }
                tmpObject.SpotMapTable = tmp;
            }

            if (_rowSelections != null)
            {
                List<CurveSelection> tmp = new List<CurveSelection>();
                foreach (CurveSelection cs in _rowSelections)
                {
                    tmp.Add((CurveSelection)cs.Clone());
                }
                tmpObject._rowSelections = tmp;
            }

            if (_pixelSelections != null)
            {
                List<CurveSelection> tmp = new List<CurveSelection>();
                foreach (CurveSelection cs in _pixelSelections)
                {
                    tmp.Add((CurveSelection)cs.Clone());
                }
                tmpObject._pixelSelections = tmp;
            }
            return tmpObject;
        }

        #endregion 

    }
    #endregion
}
