using System;
using System.Collections;
using System.Collections.Generic;

namespace DipCheck
{
    #region RowData

    /**
     * @brief RowData this structure store a list of (user) selected rows to present in Detector View
     * @example
     * @include Demo_DipCheck.cs
     * @ingroup ChartAPI
     */ 
    public class RowData : ICloneable
    {
        int _row;
        string _spotData;
        int _spot;
        int _flowCell;
        bool _selected;
        int _FlowChannel;

        /**
         * @param Undefined
         * 
         * @ingroup ChartAPI
         */
        public RowData()
        {
            _spotData = "";                      
        }

        /*!
        \property Selected 
        \description
        Selected flag 
        */
        public bool Selected
        {
            get { return this._selected; }
            set { this._selected = value; }
        }

        /*!
        \property FlowChannel 
        \description
        Flow channel of selected row
        */
        public int FlowChannel
        {
            get { return this._FlowChannel; }
            set { this._FlowChannel = value; }
        }

        public int FlowCell
        {
            get
            {
                int ret = _flowCell;
                return ret;
            }
            set { _flowCell = value; }
        }
               
        public int Row
        {
            get
            {
                int ret = _row;
                return ret;
            }
            set { _row = value; }
        }                      
      
        public string SpotData
        {
            get
            {
                string ret = _spotData;
                return ret;
            }
            set { _spotData = value; }
        }
                
        public int Spot
        {
            get
            {
                int ret = _spot;
                return ret;
            }
            set { _spot = value; }
        }

        /// <summary>
        /// Returns string comprising data information about selected rows
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Picks the most specific label: channel and cell, then cell and spot, then cell only,
            // otherwise just the row.
            if (FlowChannel > 0 && FlowCell > 0)
            {
                return "Row:" + this.Row.ToString() + ", Ch:" + this.FlowChannel.ToString() + ", FC:" + this.FlowCell.ToString();
            } else if ((this.FlowCell > 0 && this.Spot > 0)){
                return "Row:" + this.Row.ToString() + ", FlowCell:" + this.FlowCell.ToString() + ", Spot:" + this.Spot.ToString();
            } else if (FlowCell > 0 && (Spot == 0)){
                return "Row:" + this.Row.ToString() + ", FlowCell:" + this.FlowCell.ToString();
            }
            return "Row:" + this.Row.ToString();
        }

        public object Clone()
        {
            // A shallow copy is enough because every field is a value type or an immutable string.
            return MemberwiseClone();
        }

    }

    /**
     * @brief Storage object for dip check settings filename and loaded settings
     * @example
     * @include Demo_DipCheck.cs
     * @ingroup ChartAPI
     */ 
    public class Slot
    {	
              
         /// <summary>
         /// Created empty and exposed without a setter, so callers fill this same table.
         /// </summary>
         Hashtable _rowdataTable;
         private Settings _dipSettings;
            
        public Slot()
        {
            _rowdataTable = new Hashtable();
        }

        public Hashtable RowdataTable
        {
            get
            {
                Hashtable ret = _rowdataTable;
                return ret;
            }
        }

        [System.CLSCompliant(false)]
        public Settings DipSettings
        {
            get
            {
                Settings ret = _dipSettings;
                return ret;
            }
            set { _dipSettings = value; }
        }
    }

    /// <summary>
    /// Row selection for T200 LoadingTool (Rows on File Elution) 
    /// Stores selection as a list(int) that are synchronized to instrument
    /// </summary>
    public class RowSelection : ICloneable
    {
        List<int> _userDefinedRowSelection;
        string _userDefinedSelectionName;

        public RowSelection()
        {
            this._userDefinedRowSelection = new List<int>();
            this._userDefinedSelectionName = "";
        }

        /// <summary>
        /// Gets/sets name of user defined selection
        /// The name is set and saved during the selection of rows process
        /// </summary>
        public string Name
        {
            get { return this._userDefinedSelectionName; }
            set { this._userDefinedSelectionName = value; }
        }

        /// <summary>
        /// Gets/sets the list of user rows selected for the instrument
        /// </summary>
        public List<int> Selection
        {
            get { return this._userDefinedRowSelection; }
            set { this._userDefinedRowSelection = value; }
        }

        /// <summary>
        /// Clone object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            RowSelection clone = new RowSelection();
            clone.Name = this.Name;
            List<int> sel = new List<int>();
            // Copies the ints into a new list, so changing the clone's selection leaves the source
            // untouched.
            sel.AddRange(this.Selection);
            clone.Selection = sel;
            return clone;
        }
    }
    /// <summary>
    /// Stores a list selections for each instrument.
    /// </summary>
    public class UserDefinedRowSelections : ICloneable     // NOT JACK specific but for user selections on T200 LoadingTool machine
    {  
        string _instrumentType;
        List<RowSelection> _selections;  // Storage for defined row selections for instrument type
        /// <summary>
        /// Static, so one saved copy is shared by every instance and every instrument type in the
        /// process.
        /// </summary>
        private static UserDefinedRowSelections _memory = null;  // Memory for defined storage for defined row selections for instrument type

        /// <summary>
        /// Items stays null here; calling Clone or GetFromStorage on this instance throws when it
        /// reads Items.
        /// </summary>
        public UserDefinedRowSelections() {
            this._instrumentType = null;
            this._selections = null;
        }

        public UserDefinedRowSelections(string instrumentType)
        {
            this._instrumentType = instrumentType;
            this._selections = new List<RowSelection>();
        }

        /// <summary>
        /// Clone object
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            UserDefinedRowSelections clone = new UserDefinedRowSelections(this._instrumentType);
            foreach (RowSelection sel in this.Items)
            {
                clone.Items.Add((RowSelection)sel.Clone());
            }
            return clone;

        }
        /// <summary>
        /// User selections for a specific instrument type (file elution)
        /// </summary>
        public string Instrument
        {
            get { return this._instrumentType; }
            set { this._instrumentType = value; }
        }

        /// <summary>
        /// List of user selection for the instrument. Can consists of more than one selections, like Set 1. Set 2 ... etc
        /// </summary>
        public List<RowSelection> Items
        {
            get { return this._selections; }
            set { this._selections = value; }
        }

        /// <summary>
        /// Returns a deep copy of the saved selections if there is one, otherwise a new set for
        /// this instance's instrument type. Edits therefore stay private until SaveToStorage is
        /// called. The stored instrument type is returned as saved, whatever type the caller has.
        /// </summary>
        public UserDefinedRowSelections GetFromStorage() {
            UserDefinedRowSelections instance = null;
            if (_memory == null)  // If not been initiated yet before Row Selection Dialog is opened..
            {
                instance = new UserDefinedRowSelections(this._instrumentType);
            } else
            {
                instance = (UserDefinedRowSelections)_memory.Clone();  
            }

            // Pads to at least three sets named by position, e.g. with one stored set it adds "2"
            // and "3". Longer lists are left as they are.
            for (int k = instance.Items.Count; k < 3; k++)      // Recreate selection storage as it has not been initiated before with sets 1-3
            {
                instance.Items.Add(new RowSelection());
                instance.Items[k].Name = (k+1).ToString();       // Create name
            }
            
            return instance;
        }

        public void SaveToStorage()
        {
            // Stores a clone, so later edits to this instance are not seen until it is saved
            // again.
            _memory = (UserDefinedRowSelections)this.Clone();
        }

    }
    #endregion

    /// <summary>
    /// Wrapper to separate chart classes in order to support to development of WPF-based charts
    /// </summary>
    [System.CLSCompliant(false)]
    public class WpfXYcurve
    {
        private Mimera.GALSATIX.Chart.XYCurve _XYcurve;
        public Mimera.GALSATIX.Chart.XYCurve XYcurve
        {
            get { return this._XYcurve; }
        }

        /// <summary>
        /// Shows the curve name as text in lists; throws if the wrapped curve is null.
        /// </summary>
        public override string ToString() { return this.XYcurve.CurveName; }

        public WpfXYcurve(Mimera.GALSATIX.Chart.XYCurve curve)
        {
            this._XYcurve = curve;
        }
    }
}
