/*
 * Holds one measured curve: its type, name, axis types, optional spot and diode row, warning type,
 * and the X and Y values packed as byte arrays, with child collections for metadata, dip warnings,
 * injections, report points, time corrections and X deltas. Properties marked NotMapped are left
 * out of the database mapping and hold values in typed form, as lists or arrays, for in-memory
 * work. Nothing in this class converts between the byte arrays and the typed forms, so callers
 * must keep them in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
// ReSharper disable once InconsistentNaming
    [Serializable]
    public class Curve
    {
        /// <summary>
        /// The typed working lists start empty rather than null, so reading them on a fresh curve
        /// gives an empty list.
        /// </summary>
        private List<int> _dipWarningList = new List<int>();
        private List<double> _yvalueList = new List<double>();
        private List<float> _xvalueList = new List<float>();

        public Curve()
        {
            CurveMetaDataCollection = new List<CurveMetaData>();
            DipWarnings = new List<DipWarning>();
            InjectDataCollection = new List<InjectData>();
            ReportPoints = new List<ReportPoint>();
            TimeCorrections = new List<TimeCorrection>();
            XDeltaValues = new List<XDeltaValue>();
        }

        public int CurveId { get; set; }

        /// <summary>
        /// Internal Guid keys of the X and Y axis types; the AxisTypeX and AxisTypeY navigations
        /// carry the matching Axistype objects.
        /// </summary>
        internal Guid XAxisType { get; set; }

        internal Guid YAxisType { get; set; }

        internal Guid? SpotId { get; set; }

        public CurveType CurveType { get; set; }

        public string CurveName { get; set; }

        /// <summary>
        /// Raw bytes only; this class does not decode them into XValuesSingle or YValuesDouble.
        /// </summary>
        public byte[] YValues { get; set; }

        public byte[] XValues { get; set; }

        public short? DiodeRow { get; set; }

        public string YType { get; set; }

        public byte? YScale { get; set; }

        public WarningType WarningType { get; set; }

        public bool IsUsed { get; set; }

        public virtual Axistype AxisTypeX { get; set; }

        public virtual Axistype AxisTypeY { get; set; }

        public virtual Cycle Cycle { get; set; }

        public virtual Spot Spot { get; set; }

        public virtual ICollection<CurveMetaData> CurveMetaDataCollection { get; private set; }

        public virtual ICollection<DipWarning> DipWarnings { get; private set; }

        public virtual ICollection<InjectData> InjectDataCollection { get; private set; }

        public virtual ICollection<ReportPoint> ReportPoints { get; private set; }

        public virtual ICollection<TimeCorrection> TimeCorrections { get; private set; }

        public virtual ICollection<XDeltaValue> XDeltaValues { get; private set; }

        /// <summary>
        /// Has no setter, so the list instance is fixed for each curve and callers change its
        /// contents in place.
        /// </summary>
        [NotMapped]
        public List<int> DipWarningList
        {
            get { return _dipWarningList; }
        }

        /// <summary>
        /// Unlike DipWarningList, these lists can be replaced, and assigning null makes the getter
        /// return null.
        /// </summary>
        [NotMapped]
        public List<double> YvalueList
        {
            get { return _yvalueList; }
            set { _yvalueList = value; }
        }

        [NotMapped]
        public List<float> XvalueList
        {
            get { return _xvalueList; }
            set { _xvalueList = value; }
        }

        /// <summary>
        /// The array forms have no initializer, so they are null until set.
        /// </summary>
        [NotMapped]
        public float[] XValuesSingle { get; set; }

        [NotMapped]
        public double[] YValuesDouble { get; set; }
    }
}
