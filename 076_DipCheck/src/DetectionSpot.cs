/*
 * Describes one detection spot on a diode row and builds its display name once, in the
 * constructor, from whichever of channel, flow cell and spot are present. A channel or flow cell
 * of zero or less counts as absent, and so does a blank spot.
 */
using System;
using System.Text;
using System.Linq;
using System.Globalization;

namespace DipCheck {
    public class DetectionSpot {

        private int _DiodeRow;
        private int _Channel;
        private int _FlowCell;
        private string _Spot;
        private string _Name;

        public int DiodeRow {
            get { return _DiodeRow; }
        }

        public int Channel {
            get { return _Channel; }
        }

        public int FlowCell {
            get { return _FlowCell; }
        }

        public string Spot {
            get { return _Spot; }
        }

        public bool IsChannelAvailable {
            get { return (Channel > 0); }
        }

        public bool IsFlowCellAvailable {
            get { return (FlowCell > 0); }
        }

        public bool IsSpotAvailable {
            get { return !String.IsNullOrWhiteSpace(Spot); }
        }

        public string Name {
            get { return _Name; }
        }

        public DetectionSpot(int diodeRow, int channel, int flowCell, string spot) {
            _DiodeRow = diodeRow;
            _Channel = channel;
            _FlowCell = flowCell;
            _Spot = spot;

            // Examples: channel 2, flow cell 3, spot "A" gives "Ch2 3:A"; no spot gives "Ch2 FC3";
            // channel 0 gives "3:A"; only a spot gives "A".
            var builder = new StringBuilder();
            if (IsChannelAvailable) {
                builder.AppendFormat(CultureInfo.InvariantCulture, "Ch{0}", channel);
            }

            if (IsSpotAvailable) {
                if (IsFlowCellAvailable) {
                    builder.AppendFormat(CultureInfo.InvariantCulture, " {0}:", flowCell);
                }
                builder.Append(spot);
            } else if (IsFlowCellAvailable) {
                builder.AppendFormat(CultureInfo.InvariantCulture, " FC{0}", flowCell);
            }

            // Trim removes the leading space that is left when the channel part is absent.
            _Name = builder.ToString().Trim();
        }
    }
}
