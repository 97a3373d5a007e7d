using System;
using System.Text;
using Solrato.Platform20.Control.MethodRun.DataProcessing;
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for sets of data that has been processed according to time (flow) and assigned channel/flowcell (if any)
    /// </summary>
    public class CurveStartedEventArgs : CurveBaseEventArgs
    {

        #region Constant(s)

        /// <summary>
        /// Sentinel for routing values that were not supplied. The Is...Defined methods compare
        /// against it, so a real diode row, channel or flowcell must never be -1.
        /// </summary>
        private const int NOT_AVAILBLE = -1;

        #endregion Constant(s)

        #region Edit Properties

        /// <summary>
        /// Gets the name of the curve (from the dat-file)
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the X offset of the data that will be sent till the client (from the dat file)
        /// </summary>
        public float XOffset { get; internal set; }

        /// <summary>
        /// Gets the difference between two x samples (message timestamps)
        /// </summary>
        public float XDelta { get; internal set; }

        /// <summary>
        /// Gets whether the client will be informed when pre-buffer instability (dip warnings) occur
        /// </summary>
        public bool IsDipWarningsIncluded { get; internal set; }

        /// <summary>
        /// Gets whether the client will receive X values or not
        /// </summary>
        public bool IsXYCurve { get; internal set; }

        /// <summary>
        /// Gets whether the client will receive data adjusted with time-corrections or receive the messages.
        /// </summary>
        public bool IsTimeCorrected { get; internal set; }

        /// <summary>
        /// Only relevant for solvent curve that are actually used in the instrument, but for replay purpose stored separately
        /// </summary>
        public bool IsUsed { get; internal set; }

        /// <summary>
        /// Custom tag
        /// </summary>
        public string Tag { get; internal set; }

        /// <summary>
        /// Gets information on  reference subtracted curve
        /// </summary>
        public ReferenceCurveData ReferenceSubtractedCurve { get; internal set; }

        #endregion Edit Properties

        #region ReadOnly Properties

        /// <summary>
        /// Curve types 1, 23 and 24 carry fixed-point integer Y values, and every other type is
        /// floating point. A new fixed-point type has to be added to this test.
        /// </summary>
        public DataPrecision YPrecision
        {
            get
            {
                if (CurveType == 1 || CurveType == 23 || CurveType == 24)
                {
                    return DataPrecision.FixedPointInteger;
                }
                else
                {
                    return DataPrecision.FloatingPoint;
                }
            }
        }

        /// <summary>
        /// Paired with YPrecision: 4 for fixed-point curves and 1 for all others, so it changes
        /// whenever YPrecision does.
        /// </summary>
        public int YPrecisionScaleFactor
        {
            get
            {
                if (YPrecision == DataPrecision.FixedPointInteger)
                {
                    return 4;
                }
                else
                {
                    return 1;
                }
            }
        }

        public MetadataCollection Metadata { get; }

        #endregion ReadOnly Properties

        #region Constructor(s)

        /// <summary>
        /// Only "True", in any case, gives true. "1", "yes" or any other text gives false, and null
        /// text throws.
        /// </summary>
        private static bool ConvertIsUsedValueToBooleanValue(string text)
        {
            return text.Equals("True", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// For test purpose only
        /// </summary>
        /// <param name="clientCurveDataSlot">Save placeholder for data structure created by client</param>
        /// <param name="metadata">Metadata</param>
        public CurveStartedEventArgs(ClientDataSlot clientCurveDataSlot, MetadataCollection metadata) : base(clientCurveDataSlot)
        {
            if (metadata == null)
            {
                throw new ArgumentNullException(nameof(metadata));
            }

            // Defaults for values the source may not supply. A NaN offset or delta marks X timing
            // as unknown, and -1 marks routing as undefined.
            XOffset = float.NaN;
            XDelta = float.NaN;
            IsDipWarningsIncluded = false;
            IsUsed = true;
            Tag = string.Empty;
            IsXYCurve = false;
            DiodeRow = NOT_AVAILBLE;
            Channel = NOT_AVAILBLE;
            FlowCell = NOT_AVAILBLE;
            ReferenceSubtractedCurve = null;

            // Outgoing arguments
            IsUsed = true;           // Default.

            // A metadata item overrides the default, and a missing IsUsed item leaves the curve
            // marked as used.
            if (metadata.TryExtractValue("IsUsed", out MetadataItem item))
            {
                IsUsed = ConvertIsUsedValueToBooleanValue(item.TextValue);
            }

            // Stored as given, so callers see the same collection that was passed in.
            Metadata = metadata;
        }

        /// <summary>
        /// The packet supplies tag, X timing and flags, and the curve properties supply routing,
        /// axes and type. All of these overwrite the defaults set by the chained constructor.
        /// </summary>
        internal CurveStartedEventArgs(ClientDataSlot clientCurveDataSlot, CurveBeginPacket bp, CurveProperties cp, MetadataCollection metadata) 
            : this(clientCurveDataSlot, metadata)
        {
            Tag = bp.Tag;
            IsXYCurve = bp.IsXyCurve;
            IsDipWarningsIncluded = bp.IsDipWarningsIncluded;
            XDelta = bp.XDelta;
            XOffset = bp.XOffset;

            // Override the defaults...
            DiodeRow = cp.DiodeRow;
            Channel = cp.Channel;
            FlowCell = cp.FlowCell;
            Name = cp.Name;
            XAxis = cp.XAxis;
            YAxis = cp.YAxis;
            CurveType = (int)cp.CurveType;
        }

        /// <summary>
        /// Keeps only the client tags of the source and subtracted curves and is always an XY
        /// curve. Routing stays -1, and X offset and delta stay NaN.
        /// </summary>
        internal CurveStartedEventArgs(ClientDataSlot clientCurveDataSlot, ReferenceSubtractedCurve referenceCurve, CurveProperties cp, MetadataCollection metadata) 
            : this(clientCurveDataSlot, metadata)
        {
            // Throws if either referenced curve is null.
            ReferenceSubtractedCurve = new ReferenceCurveData(referenceCurve.SourceCurve.ClientCurveTag, referenceCurve.SubtractCurve.ClientCurveTag);
            IsXYCurve = true;
            Name = cp.Name;
            XAxis = cp.XAxis;
            YAxis = cp.YAxis;
            CurveType = (int)cp.CurveType;
        }

        #endregion Constructor(s)

        #region Create new - curve types only

        /// <summary>
        /// Gets the curve X axis type
        /// </summary>
        public CurveAxisType XAxis { get; internal set; }

        /// <summary>
        /// Gets the curve Y axis type
        /// </summary>
        public CurveAxisType YAxis { get; internal set; }

        /// <summary>
        /// Gets the type of the curve, F.Ex. a Kd curve is different than a signal.
        /// </summary>
        public int CurveType { get; internal set; }

        #endregion Create new - curve types only

        #region Create new - curve routing only

        /// <summary>
        /// Gets a value indicating the Diode Row
        /// </summary>
        public int DiodeRow { get; internal set; }

        /// <summary>
        /// Gets the value indicating (virtual flowpath) channel
        /// </summary>
        public int Channel { get; internal set; }

        /// <summary>
        /// Gets the value indictaing a (virtual flowpath) flowcell
        /// </summary>
        public int FlowCell { get; internal set; }

        /// <summary>
        /// Returns true if a valid Diode Row has been supplied for this curve
        /// </summary>
        /// <returns></returns>
        public bool IsDiodeRowDefined()
        {
            return (DiodeRow != NOT_AVAILBLE);
        }

        /// <summary>
        /// Returns true if a valid (virtual flowpath) channel number has been supplied for this curve
        /// </summary>
        /// <returns></returns>
        public bool IsChannelDefined()
        {
            return (Channel != NOT_AVAILBLE);
        }

        /// <summary>
        /// Returns true if a valid (virtual flowpath) flowcell number has been supplied for this curve
        /// </summary>
        /// <returns></returns>
        public bool IsFlowCellDefined()
        {
            return (FlowCell != NOT_AVAILBLE);
        }

        #endregion Create new - curve routing only

        #region Create new - Debug only

        /// <summary>
        /// Debug text only. The reference curve prints as "null" or "true", never its tags.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("Name=");
            sb.Append(Name);
            sb.Append(", XOffset=");
            sb.Append(XOffset);
            sb.Append(", XDelta=");
            sb.Append(XDelta);
            sb.Append(", IsDipWarningsIncluded=");
            sb.Append(IsDipWarningsIncluded);
            sb.Append(", IsXYCurve=");
            sb.Append(IsXYCurve);
            sb.Append(", Tag=");
            sb.Append(Tag);
            sb.Append(", ReferenceSubtractedCurve=");

            if (ReferenceSubtractedCurve == null)
            {
                sb.Append("null");
            }
            else
            {
                sb.Append("true");
            }

            sb.Append(", CurveType=");
            sb.Append(CurveType);
            sb.Append(", DiodeRow=");
            sb.Append(DiodeRow);
            sb.Append(", Channel=");
            sb.Append(Channel);
            sb.Append(", FlowCell=");
            sb.Append(FlowCell);
            sb.Append(", XAxis=");
            sb.Append(XAxis);
            sb.Append(", YAxis=");
            sb.Append(YAxis);
            sb.Append(", Metadata=");
            sb.Append(Metadata);

            return sb.ToString();
        }

        #endregion Create new - Debug only
    }
}
