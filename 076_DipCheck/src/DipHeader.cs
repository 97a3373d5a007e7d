/*
 * Holds the header fields parsed from one dip line; each numeric field starts at NotUsed and Spot
 * at null, so any field a header does not carry keeps that default.
 */
namespace DipCheck {
    public class DipHeader {
        /// <summary>
        /// Zero marks a field as not supplied; Time uses it too, as 0.0.
        /// </summary>
        public const int NotUsed = 0;

        private int _DiodeRow;
        private int _FlowChannel;
        private int _FlowCell;
        private float _Time;
        private string _Spot;

        public DipHeader() {
            DiodeRow = NotUsed;
            FlowChannel = NotUsed;
            FlowCell = NotUsed;
            Time = NotUsed;
            Spot = null;
        }

        public int DiodeRow {
            get { return _DiodeRow; }
            set { _DiodeRow = value; }
        }

        public int FlowChannel {
            get { return _FlowChannel; }
            set { _FlowChannel = value; }
        }

        public int FlowCell {
            get { return _FlowCell; }
            set { _FlowCell = value; }
        }

        public float Time {
            get { return _Time; }
            set { _Time = value; }
        }

        public string Spot {
            get { return _Spot; }
            set { _Spot = value; }
        }
    }
}
