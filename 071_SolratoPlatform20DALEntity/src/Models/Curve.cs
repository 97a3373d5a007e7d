/*
 * Stores one curve as an entity: its type, name, diode row, y type and scale, warning type and
 * used flag. The x and y values are kept as byte arrays in XValues and YValues. Navigation
 * properties tie the curve to its two axis types, its cycle and its spot, and to collections of
 * metadata, dip warnings, inject data, report points, time corrections, x deltas and response
 * readings. The constructor sets each of these collections to an empty list. The properties marked
 * NotMapped live only in memory and are not mapped to database columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [Serializable]
    public class Curve
    {
		/// <summary>
		/// These fields start as empty lists, so the NotMapped list getters return an empty list
		/// rather than null until a setter replaces them.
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
		    ResponseReadings = new List<ResponseReading>();
		}
		
		// database fields
		public int CurveId { get; set; }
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

		// navigation properties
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
        public virtual ICollection<ResponseReading> ResponseReadings { get; private set; }

		/// <summary>
		/// This property has a getter only, so callers fill the same list in place and cannot
		/// replace it.
		/// </summary>
		[NotMapped]
		public List<int> DipWarningList
		{
			get { return _dipWarningList; }
		}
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
		[NotMapped]
		public float[] XValuesSingle { get; set; }
		[NotMapped]
		public double[] YValuesDouble { get; set; }
    }
}
