using System;
using System.Globalization;


namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    /// <summary>
    /// Represents a parsed curve begin packet data, e.g ";pC3,SPR>1228987"
    /// where e.g the curve delta is 1000 mS. The offset is the optional CO-packet that can be included 
    /// in a begin packet.
    /// </summary>
    public class CurveBeginPacket
    {
        private const char CurveCommand_Tag = 'C';
        private const char Position_Tag = 'P';
        private const char Diode_Tag = 'R';
        private const char Xy_Tag = 'S';
        private const char Warning_Tag = 'Q';
        private const char DetectionSpot_Tag = 'D';
        private const char PixelNumber_Tag = 'X';
        private const char FlowChannel_Tag = 'K';

        /// <summary>
        /// Name meta info, e.g the name for SPR_AL
        /// </summary>
        public string CurveCommandName { get; private set; }

        /// <summary>
        /// The X-axis values' offset from zero as read from begin packet, default = 0.
        /// </summary>
        public float XOffset { get; private set; }

        /// <summary>
        /// The difference between two subsequent X-axis values in packet, default = NaN
        /// </summary>
        public float XDelta { get; private set; }


        /// <summary>
        /// If true, IfcInfo and packets are expected on XY format.
        /// </summary>
        public bool IsXyCurve { get; private set; }

        /// <summary>
        /// The begin packet must contain an index info, otherwise
        /// an exception is thrown in the ctor. 
        /// </summary>
        public int CurveCommandIndex { get; private set; }

        /// <summary>
        /// True is all data sets included in packets from instrument are
        /// prepended with two byte with diod info (des & der) for the diod filter.
        /// </summary>
        public bool IsDipWarningsIncluded { get; private set; }

        /// <summary>
        /// Curve Tag. Empty if not set.
        /// </summary>
        public string Tag { get; private set; }

        /// <summary>
        /// Detector diode row, values 0-31. If not set -1.
        /// </summary>
        public int DiodeRow { get; private set; }

        /// <summary>
        /// Detector flow cell, 
        /// </summary>
        public int FlowCell { get; private set; }

        /// <summary>
        /// Detector flow channel.
        /// </summary>
        public int FlowChannel { get; private set; }

        /// <summary>
        /// Detection spot.
        /// </summary>
        public string Spot { get; private set; }

        public float? Time { get; private set; }

        /// <summary>
        /// Pixel number. Values 0-30000.
        /// </summary>
        public int PixelNumber { get; set; } = -1;

        /// <summary>
        /// If set, it's recommended not to show the curve in the sensorgram. (a packet can be hidden by adding ";h" to the packet).
        /// </summary>
        public bool HideCurve { get; set; }

        /// <summary>
        /// The data set index packet must always be included.
        /// </summary>
        /// <exception cref="ArgumentException">Argument packet not valid according to spec.</exception>
        /// <exception cref="ArgumentNullException">Argument packet is null.</exception> 
        public CurveBeginPacket(string beginPacket)
        {
            // Defaults hold when the tag is absent; -1 means not set, and XDelta stays NaN unless
            // S is given.
            CurveCommandIndex = -1;
            XOffset = 0;
            XDelta = float.NaN;
            FlowCell = -1;
            FlowChannel = -1;
            Spot = null;
            DiodeRow = -1;
            IsXyCurve = true;
            Tag = "";
            Time = null;
            PixelNumber = -1;
            if (beginPacket == null)
                throw new ArgumentNullException(nameof(beginPacket));


            //The ";" has been removed, i.e C5,SPR_AL,O2,S2000,...
            string[] items = beginPacket.Split(Common.SemicolonArray, StringSplitOptions.RemoveEmptyEntries);
            // Each semicolon part starts with a one-letter tag, case-insensitive, and the rest is
            // its value.
            foreach (string item in items)
            {
                // An empty part is dropped by the split, so item[0] always exists.
                char tag = char.ToUpperInvariant(item[0]);
                string value = item.Substring(1);
                HandleTag(beginPacket, tag, value);
            }

            // The P part alone sets the command name, so a packet without it is refused even when
            // other tags parse.
            if (string.IsNullOrWhiteSpace(CurveCommandName))
            {
                throw new ArgumentException("Missing Required \";pC<CurveIndex>,<CurveCommand>\" tag in begin packet: " + beginPacket);
            }
        }

        private void HandleTag(string beginPacket, char tag, string value)
        {
            switch (tag)
            {
                case CurveCommand_Tag:
                    // The C tag at top level sets the flow cell; the C inside the P part is the
                    // curve index.
                    if (int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int flowCell))
                    {
                        FlowCell = flowCell;
                    }
                    else
                    {
                        throw new ArgumentException("Invalid flow cell value 'C': " + beginPacket);
                    }
                    break;
                case Position_Tag:
                    HandlePrintBackInformationTag(beginPacket, value);
                    break;
                case Diode_Tag:
                    // Parsed with the current culture, unlike the invariant parses of other tags.
                    if (int.TryParse(value, out int diodeRow))
                    {
                        DiodeRow = diodeRow;
                    }
                    else
                    {
                        throw new ArgumentException("Invalid diode row for curve command: " + beginPacket);
                    }
                    break;
                case Xy_Tag:
                    if (float.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float xDelta))
                    {
                        // Given in milliseconds and stored in seconds; example: S1000 gives 1.0.
                        // Its presence marks the curve as equidistant rather than XY.
                        XDelta = xDelta / 1000;
                        IsXyCurve = false;
                    }
                    else
                    {
                        throw new ArgumentException("Invalid curve delta value 'S': " + beginPacket);
                    }
                    break;
                case Warning_Tag:
                    IsDipWarningsIncluded = true;
                    break;
                case DetectionSpot_Tag:
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        throw new ArgumentException("Invalid detection spot value 'D': " + beginPacket);
                    }
                    Spot = value;
                    break;
                // These tags are accepted and ignored; unlisted letters fall through silently too.
                case 'E':
                case 'F':
                case 'G':
                case 'I':
                case 'J':
                case 'L':
                case 'M':
                case 'N':
                case 'U':
                case 'V':
                    break;
                case 'O':
                    if (float.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float offset))
                    {
                        // Milliseconds to seconds; example: O2500 gives 2.5.
                        XOffset = offset / 1000;
                    }
                    else
                    {
                        throw new ArgumentException("Invalid curve offset value 'O': " + beginPacket);
                    }
                    break;
                case 'T':
                    Tag = value;
                    break;
                case 'W':
                    if (float.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out float when))
                    {
                        // Stored as given, without the millisecond scaling used for S and O.
                        Time = when;
                    }
                    else
                    {
                        throw new ArgumentException("Invalid time when value 'W': " + beginPacket);
                    }
                    break;
                case FlowChannel_Tag:
                    if (int.TryParse(value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out int flowChannel))
                    {
                        FlowChannel = flowChannel;
                    }
                    else
                    {
                        throw new ArgumentException("Invalid flow channel value 'K': " + beginPacket);
                    }
                    break;
                case 'H':
                    HideCurve = true;
                    break;
                case PixelNumber_Tag:
                    if (int.TryParse(value, out int pixelNumber))
                    {
                        PixelNumber = pixelNumber;
                    }
                    else
                    {
                        throw new ArgumentException("Invalid pixel value 'X': " + beginPacket);
                    }
                    break;
            }
        }

        private void HandlePrintBackInformationTag(string beginPacket, string value)
        {
            // Split into at most two parts, so commas stay in the command name; example: "C3,SPR"
            // gives index 3 and name "SPR".
            string[] curveCommandData = value.Split(Common.CommaArray, 2);
            if (curveCommandData.Length != 2)
            {
                throw new ArgumentException("Missing required curve meta data field: " + beginPacket);
            }

            if (!curveCommandData[0].StartsWith("C", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Missing required curve 'C' meta data field: " + beginPacket);
            }

            if (int.TryParse(curveCommandData[0].Substring(1), out int index))
            {
                CurveCommandIndex = index;
            }
            else
            {
                throw new ArgumentException("Invalid curve command index in: " + beginPacket);
            }

            CurveCommandName = curveCommandData[1];

            if (string.IsNullOrWhiteSpace(CurveCommandName))
            {
                throw new ArgumentException("Invalid curve command name in: " + beginPacket);
            }
        }
    }
}
