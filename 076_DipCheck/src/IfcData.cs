/*
 * Holds an Ifc's type and manufacture code, its channel, flow cell and spot counts, and lists of
 * DetectionSpot entries and dead-volume strings. The counts are stored on their own and are not
 * derived from or checked against the lists.
 */
using Solrato.InstrumentCommunication;
using System.Collections.Generic;

namespace DipCheck {
    public class IfcData {

        private string _IfcType;
        private string _ManufactureCode;
        private int _ChannelCount;
        private int _FlowCellCount;
        private int _SpotCount;
        private List<DetectionSpot> _Spots;
        private List<string> _DeadVolumes;

        /// <summary>
        /// Both lists start empty rather than null, but the setters can still replace them with any
        /// list or with null.
        /// </summary>
        public IfcData() {
            Spots = new List<DetectionSpot>();
            DeadVolumes = new List<string>();
        }

        public string IfcType {
            get { return _IfcType; }
            set { _IfcType = value; }
        }

        public string ManufactureCode {
            get { return _ManufactureCode; }
            set { _ManufactureCode = value; }
        }

        public int ChannelCount {
            get { return _ChannelCount; }
            set { _ChannelCount = value; }
        }

        public int FlowCellCount {
            get { return _FlowCellCount; }
            set { _FlowCellCount = value; }
        }

        public int SpotCount {
            get { return _SpotCount; }
            set { _SpotCount = value; }
        }

        public List<DetectionSpot> Spots {
            get { return _Spots; }
            set { _Spots = value; }
        }

        public List<string> DeadVolumes {
            get { return _DeadVolumes; }
            set { _DeadVolumes = value; }
        }
    }
}
