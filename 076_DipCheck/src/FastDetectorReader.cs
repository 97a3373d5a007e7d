/*
 * Assembles one detector frame from a text header and the binary chunks that follow it, then
 * serves the frame as rows of 16-bit pixel values. StartNewReadout reads the header and, when it
 * carries rows or pixels, creates a buffer of rows*pixels*2 bytes. AddBinaryData appends to that
 * buffer until IsReady is true, and GetRow or GetAllData then decode it. Frame numbers from
 * successive headers are used to count dropped frames, and Reset clears that count along with the
 * buffer.
 */
using System;
using System.Linq;
using System.IO;
using System.Globalization;

namespace DipCheck {
    public class FastDetectorReader {

        private MemoryStream _memoryBuffer;
        /// <summary>
        /// Caches the buffer contents for decoding; it is cleared whenever the buffer changes.
        /// </summary>
        private byte[] _byteArray;
        private int _Rows;
        private int _Pixels;
        private int _FrameNumber;
        private int _DroppedFrames;

        /// <summary>
        /// Frame number from the previous header, 0 after construction or Reset.
        /// </summary>
        private int _lastFrame;

        public FastDetectorReader() {
            Rows = 0;
            Pixels = 0;
            FrameNumber = 0;
            DroppedFrames = 0;
            _lastFrame = 0;
        }

        public int Rows {
            get { return _Rows; }
            set { _Rows = value; }
        }

        public int Pixels {
            get { return _Pixels; }
            set { _Pixels = value; }
        }

        public int FrameNumber {
            get { return _FrameNumber; }
            set { _FrameNumber = value; }
        }

        public int DroppedFrames {
            get { return _DroppedFrames; }
            set { _DroppedFrames = value; }
        }

        public void Reset() {
            _lastFrame = 0;
            FrameNumber = 0;
            DroppedFrames = 0;
            _memoryBuffer = null;
            _byteArray = null;
        }

        public void StartNewReadout(string data) {
            // Header tokens are key=value pairs separated by spaces. Keys are case-insensitive,
            // and tokens without '=' or with other keys are ignored.
            var options = data.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            bool hasNewInfo = false;

            foreach (var option in options) {
                var keyVal = option.Split("=".ToCharArray(), 2);

                if (keyVal.Length == 2) {
                    var key = keyVal[0].ToLowerInvariant();
                    var val = keyVal[1];

                    switch (key) {
                        case "rows":
                            Rows = int.Parse(val, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                            hasNewInfo = true;
                            break;
                        case "pixels":
                            Pixels = int.Parse(val, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                            hasNewInfo = true;
                            break;
                        case "frame":
                            FrameNumber = int.Parse(val, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
                            // Gaps count as dropped frames: last frame 4 followed by frame 7 adds
                            // 2, and frame 1 right after Reset adds 0.
                            var missedFrames = FrameNumber - _lastFrame - 1;
                            _lastFrame = FrameNumber;
                            DroppedFrames += missedFrames;
                            break;
                    }
                }
            }

            // A header that carries only a frame number keeps the current buffer, so the next data
            // is appended after what the buffer already holds.
            if (hasNewInfo) {
                _memoryBuffer = new MemoryStream(Rows * Pixels * 2);
                _byteArray = null;
            }
        }

        /// <summary>
        /// Needs an earlier StartNewReadout with rows or pixels, since that call creates the
        /// buffer.
        /// </summary>
        public void AddBinaryData(byte[] data) {
            _memoryBuffer.Write(data, 0, data.Length);
            _byteArray = null;
        }

        public bool IsReady() {
            return _memoryBuffer.Length >= (Rows * Pixels * 2);
        }

        public int[] GetRow(int rowNumber) {
            if (rowNumber < 1 || rowNumber > Rows) {
                throw new ArgumentOutOfRangeException("rowNumber");
            }

            if (_byteArray == null) {
                _byteArray = _memoryBuffer.ToArray();
            }

            // Rows are 1-based and each pixel takes two bytes; with 4 pixels, row 2 reads the
            // values starting at bytes 8, 10, 12 and 14.
            var from = (rowNumber - 1) * Pixels * 2;
            var to = (rowNumber) * Pixels * 2 - 2;

            var data = new int[Pixels];

            var j = 0;
            for (var i = from; i <= to; i+=2) {
                data[j] = BitConverter.ToUInt16(_byteArray, i);
                j++;
            }

            return data;
        }

        public int[,] GetAllData() {
            if (_byteArray == null) {
                _byteArray = _memoryBuffer.ToArray();
            }

            var data = new int[Rows, Pixels];

            var m = 0;
            for (var i = 0; i < Rows; i++) {
                for (var j = 0; j < Pixels; j++) {
                    data[i, j] = BitConverter.ToUInt16(_byteArray, m);
                    m += 2;
                }
            }

            return data;
        }
    }
}
