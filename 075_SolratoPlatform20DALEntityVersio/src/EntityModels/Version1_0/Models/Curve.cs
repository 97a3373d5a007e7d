/*
 * Serializable entity for one measured curve: raw X and Y values kept as byte arrays, axis types,
 * curve type, diode row and warning state, with navigation to its cycle, spot and six child
 * collections. The constructor gives each child collection an empty list. The NotMapped lists and
 * arrays hold in-memory values next to the stored bytes, and nothing in this class converts
 * between the two forms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class Curve
    {
        #region Public properties

        public int CurveId { get; set; }
        /// <summary>
        /// The axis types and SpotId are internal, so code outside this assembly reaches them only
        /// through the AxisTypeX, AxisTypeY and Spot navigations.
        /// </summary>
        internal Guid XAxisType { get; set; }
        internal Guid YAxisType { get; set; }
        internal Guid? SpotId { get; set; }
        public CurveType CurveType { get; set; }
        public string CurveName { get; set; }
        public byte[] YValues { get; set; }
        public byte[] XValues { get; set; }
        public short? DiodeRow { get; set; }
        public string YType { get; set; }
        public byte? YScale { get; set; }
        public WarningType WarningType { get; set; }
        public bool IsUsed { get; set; }

        #region navigation properties
        public virtual Axistype AxisTypeX { get; set; }
        public virtual Axistype AxisTypeY { get; set; }
        public virtual Cycle Cycle { get; set; }
        public virtual Spot Spot { get; set; }
        /// <summary>
        /// The collections have private setters, so callers add to the lists made in the
        /// constructor rather than replacing them.
        /// </summary>
        public virtual ICollection<CurveMetaData> CurveMetaDataCollection { get; private set; }
        public virtual ICollection<DipWarning> DipWarnings { get; private set; }
        public virtual ICollection<InjectData> InjectDataCollection { get; private set; }
        public virtual ICollection<ReportPoint> ReportPoints { get; private set; }
        public virtual ICollection<TimeCorrection> TimeCorrections { get; private set; }
        public virtual ICollection<XDeltaValue> XDeltaValues { get; private set; }
        #endregion

        /// <summary>
        /// Getter only: callers change the contents of the list made with the object, never the
        /// reference. It is separate from DipWarnings, and nothing here fills one from the other.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public List<int> DipWarningList { get { return _dipWarningList; } }

        private List<int> _dipWarningList = new List<int>();
	
        /// <summary>
        /// Creating empty lists up front lets code Add children to a new Curve without null checks.
        /// </summary>
        public Curve()
        {
            CurveMetaDataCollection = new List<CurveMetaData>();
            DipWarnings = new List<DipWarning>();
            InjectDataCollection = new List<InjectData>();
            ReportPoints = new List<ReportPoint>();
            TimeCorrections = new List<TimeCorrection>();
            XDeltaValues = new List<XDeltaValue>();
        }


        #region calculated properties
        /// <summary>
        /// Unlike DipWarningList, this list can be replaced through the setter, null included, so
        /// readers can't rely on it being non-null.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public List<double> YvalueList
        {
            get
            {
                return _yvalueList;
            }
            set
            {
                _yvalueList = value;
            }
        }
        private List<double> _yvalueList = new List<double>();

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public List<float> XvalueList
        {
            get
            {
                return _xvalueList;
            }
            set
            {
                _xvalueList = value;
            }
        }
        private List<float> _xvalueList = new List<float>();
       
        /// <summary>
        /// Having no initializer, XValuesSingle and YValuesDouble are null on a new Curve until
        /// something assigns them.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public float[] XValuesSingle { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]        
        public double[] YValuesDouble { get; set; }


        #endregion
        #endregion
    }
}
