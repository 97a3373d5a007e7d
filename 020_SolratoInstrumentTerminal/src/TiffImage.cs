/*
 * Collects the raw bytes of an incoming TIFF image of known size and keeps a display buffer
 * holding one byte per 16-bit sample, raising UpdateImage with a new picture when the timer fires.
 * Callers set Width, Height, HeaderBytes and TotalBytes, call Initialize, and then feed chunks
 * through AddData; FinalUpdate converts whatever the timer has not reached yet. Samples are scaled
 * into 0..255 between _minValue and _maxValue. These bounds are either fixed settings or widened
 * from filtered values, and each converted sample also feeds _histogram for Get8BitEnhancedImage.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Solrato.InstrumentTerminal
{
    /// <summary>
    /// Handles routing fed data till a raw TIFF buffer.
    /// Contains the logic to dynamically normalize the data so that it can be shown as a picture.
    /// </summary>
    public partial class TiffImage
    {
        /// <summary>
        /// Number of raw bytes received so far, which is also the next write position in _data.
        /// </summary>
        private int _offset;
        private byte[] _data;
        private string _fileName;
        private bool _dirty = false;
        /// <summary>
        /// Raw offset of the first sample not yet converted into _8bitData.
        /// </summary>
        private int _updateFromOffset;
        private Timer _updateTimer = new Timer();
        RunningAverage _runningAverage;
        Histogram _histogram = new Histogram();
        /// <summary>
        /// In dynamic mode, 65535 and 0 mark an empty range, so the first filtered value both
        /// lowers the minimum and raises the maximum.
        /// </summary>
        ushort _minValue = 65535;
        ushort _maxValue;
        /// <summary>
        /// Display buffer, written from index HeaderBytes onward with one byte per sample;
        /// conversion and image creation do nothing while it is null.
        /// </summary>
        private byte[] _8bitData;

        public delegate void UpdateImageEventHandler(object sender, Image image);
        public event UpdateImageEventHandler UpdateImage;

        /// <summary>
        /// Call this property before calling Initialize()
        /// </summary>
        public uint Width { get; set; }

        /// <summary>
        /// Call this property before calling Initialize()
        /// </summary>
        public uint Height { get; set; }

        /// <summary>
        /// Call this property before calling Initialize()
        /// </summary>
        public uint HeaderBytes { get; set; }

        /// <summary>
        /// Call this property before calling Initialize()
        /// </summary>
        public uint TotalBytes { get; set; }

        /// <summary>
        /// Call this property before calling Initialize()
        /// </summary>
        public string MetaData { get; set; }

        /// <summary>
        /// Drops both buffers, the sizes, the scale and the histogram, and stops the timer; IsValid
        /// then reports false until Initialize succeeds.
        /// </summary>
        public void Clear()
        {
            Width = 0;
            Height = 0;
            HeaderBytes = 0;
            TotalBytes = 0;
            _data = null;
            _8bitData = null;
            _offset = 0;
            _minValue = 65535;
            _maxValue = 0;
            _dirty = false;
            _fileName = "";
            _runningAverage = null;
            _updateTimer.Enabled = false;
            _histogram = new Histogram();
        }

        public bool IsValid
        {
            get { return (_data != null); }
        }

        public bool IsDirty
        {
            get { return _dirty; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        public uint NumberOfPoints
        {
            // Each sample after the header takes two bytes; for example, TotalBytes 1032 and
            // HeaderBytes 8 give 512 points.
            get { return (TotalBytes - HeaderBytes) / 2; }
        }

        public bool Initialize()
        {
            // Returns false and leaves the existing buffers untouched if any of the four sizes is
            // zero.
            if (Width == 0 || Height == 0 || HeaderBytes == 0 || TotalBytes == 0)
            {
                return false;
            }
            _data = new byte[TotalBytes];
            _8bitData = null;
            _offset = 0;
            _updateFromOffset = (int) HeaderBytes;
            _dirty = true;
            // FilterSize sets the window length; the filter output, not single raw samples, is
            // what moves the dynamic range.
            _runningAverage = new RunningAverage(Properties.Settings.Default.FilterSize);
            if (Properties.Settings.Default.UseFixedScale)
            {
                _minValue = (ushort) Properties.Settings.Default.MinScale;
                _maxValue = (ushort) Properties.Settings.Default.MaxScale;
            }
            else
            {
                _minValue = 65535;
                _maxValue = 0;
            }
            // AddData starts the timer and the tick stops it, so data arriving within the interval
            // is converted together on the next tick.
            _updateTimer.Interval = 1000;
            _updateTimer.Tick += new EventHandler(_updateTimer_Tick);
            return true;
        }

        //This is the Tick event handler for an Idle timer
        private void _updateTimer_Tick(object sender, EventArgs e)
        {
            _updateTimer.Stop();
            // Stops at the last complete sample. For example, with HeaderBytes 8 and _offset 15,
            // (15 - 8) % 2 is 1, so stopOffset is 14 and the odd byte waits for a later tick.
            int stopOffset = _offset - (_offset - (int) HeaderBytes) % 2;
            if (_updateFromOffset >= stopOffset)
            {
                return;
            }
            DynamicNormalizeAndAddTo8BitData(_updateFromOffset, stopOffset);
            // Advancing past the converted range means the next tick continues from here instead
            // of converting samples twice.
            _updateFromOffset = stopOffset;

            // Only update the image if we have already added the header to the 8bit buffer.
            UpdateImageEventHandler handler = UpdateImage;
            if (_updateFromOffset > HeaderBytes && handler != null)
            {
                handler(this, Get8BitNormalizedImage());
            }
        }

        public void UpdateFilter()
        {
            // Clearing the buffer makes the call at the end go through
            // TryCreate8BitsPerSampleHeader again.
            _8bitData = null;
            _runningAverage = new RunningAverage(Properties.Settings.Default.FilterSize);
            if (Properties.Settings.Default.UseFixedScale)
            {
                _minValue = (ushort)Properties.Settings.Default.MinScale;
                _maxValue = (ushort)Properties.Settings.Default.MaxScale;
            }
            else
            {
                _minValue = 65535;
                _maxValue = 0;
                bool useMedian = Properties.Settings.Default.UseMedianFilter;
                // Loop through all data and find min and max.
                for (int offset = (int)HeaderBytes; offset < _offset; offset += 2)
                {
                    // Replays every received sample through the new filter to rebuild the range;
                    // the first FilterSize - 1 samples only fill the window.
                    ushort unsignedValue = BitConverter.ToUInt16(_data, offset);
                    if (_runningAverage.Add(unsignedValue))
                    {
                        ushort valueToBytes;
                        if (useMedian)
                        {
                            _runningAverage.TryGetMedian(out valueToBytes);
                        }
                        else
                        {
                            _runningAverage.TryGetAverage(out valueToBytes);
                        }
                        if (valueToBytes < _minValue)
                        {
                            _minValue = valueToBytes;
                        }
                        if (valueToBytes > _maxValue)
                        {
                            _maxValue = valueToBytes;
                        }
                    }
                }
            }
            // The whole image is rescaled with the rebuilt range only when that call succeeds.
            if (TryCreate8BitsPerSampleHeader())
            {
                Normalize8BitData();
            }
        }

        public bool AddData(byte[] data)
        {
            if (data == null)
            {
                return false;
            }

            // Save data for later use.
            Array.Copy(data, 0, _data, _offset, data.Length);
            _offset += data.Length;

            // Retried on every chunk while _8bitData is still null.
            if (_8bitData == null)
            {
                TryCreate8BitsPerSampleHeader();
            }

            _dirty = true;
            _updateTimer.Start();

            // Returns true as soon as the whole header has arrived, even before any sample has.
            return (_offset >= HeaderBytes);
        }

        private void DynamicNormalizeAndAddTo8BitData(int startAtOffset, int stopBeforeOffset)
        {
            if (_8bitData == null)
            {
                return;
            }
            // The scale factor below is computed once from the range at entry. If filtering widens
            // the range during the loop, later samples in this call still use the old factor until
            // Normalize8BitData rescales everything at the end.
            bool minMaxRangeChanged = false;
            bool useMedian = Properties.Settings.Default.UseMedianFilter;
            bool useFixedScale = Properties.Settings.Default.UseFixedScale;
            // Precalculate to more quickly normalize the data
            ushort bitsPerSampleRatio = (ushort)((UInt16.MaxValue + 1)/(_maxValue - _minValue + 1));
            // Header bytes map one to one, and each later 2-byte sample maps to one byte; for
            // example, with HeaderBytes 8, raw offset 12 lands at index 10.
            int offsetTo8BitData = (int) ((startAtOffset - HeaderBytes) / 2 + HeaderBytes);

            // Loop through all new data and normalize it to 8 bits per sample.
            for (int offset = startAtOffset; offset < stopBeforeOffset; offset += 2)
            {
                ushort unsignedValue = BitConverter.ToUInt16(_data, offset);

                // Add value to histogram.
                _histogram.Add(unsignedValue);

                // Update min and max values if using dynamic normalization
                if (!useFixedScale && _runningAverage.Add(unsignedValue))
                {
                    // Runs only once the window is full and the scale is dynamic. Because the
                    // filtered value, not the raw sample, widens the range, an isolated spike is
                    // clamped rather than stretching the scale.
                    ushort valueToBytes;
                    if (useMedian)
                    {
                        _runningAverage.TryGetMedian(out valueToBytes);
                    }
                    else
                    {
                        _runningAverage.TryGetAverage(out valueToBytes);
                    }
                    if (valueToBytes < _minValue)
                    {
                        minMaxRangeChanged = true;
                        _minValue = valueToBytes;
                    }
                    if (valueToBytes > _maxValue)
                    {
                        minMaxRangeChanged = true;
                        _maxValue = valueToBytes;
                    }
                }
                // Raw values outside the current range are clamped to its ends before scaling.
                if (unsignedValue < _minValue)
                {
                    unsignedValue = _minValue;
                }
                if (unsignedValue > _maxValue)
                {
                    unsignedValue = _maxValue;
                }
                // For example, with min 0 and max 4095 the factor is 65536 / 4096 = 16, so 4095
                // becomes 4095 * 16 / 256 = 255 and 2048 becomes 128.
                unsignedValue = (ushort)((unsignedValue - _minValue) * bitsPerSampleRatio / 256);
                // Beyond 255 can happen if MinValue < UnsignedValue <= MaxValue + bitsPerSampleRatio
                if (unsignedValue > 255)
                {
                    unsignedValue = 255;
                }
                _8bitData[offsetTo8BitData] = (byte)unsignedValue;
                offsetTo8BitData++;
            }
            // Earlier pixels were scaled with the old range, so a widened range forces every
            // received sample to be rescaled.
            if (minMaxRangeChanged)
            {
                Normalize8BitData();
            }
        }

        private void Normalize8BitData()
        {
            // Precalculate to more quickly normalize the data
            ushort bitsPerSampleRatio = (ushort)((UInt16.MaxValue + 1) / (_maxValue - _minValue + 1));
            // Loop through all new data and normalize it to 8 bits per sample.
            int currentOffset = (int) HeaderBytes;
            // Rewrites every pixel from the first sample through all received data with the
            // current range, using the same clamp and factor as the incremental path.
            int offsetTo8BitData = (int) HeaderBytes;
            while (currentOffset < _offset)
            {
                ushort unsignedValue = BitConverter.ToUInt16(_data, currentOffset);
                if (unsignedValue < _minValue)
                {
                    unsignedValue = _minValue;
                }
                if (unsignedValue > _maxValue)
                {
                    unsignedValue = _maxValue;
                }
                // For example, with min 1000 and max 1255 the factor is 65536 / 256 = 256, so 1128
                // maps to 128 * 256 / 256 = 128.
                unsignedValue = (ushort)((unsignedValue - _minValue) * bitsPerSampleRatio / 256);
                // Beyond 255 can happen if MinValue < UnsignedValue <= MaxValue + bitsPerSampleRatio
                if (unsignedValue > 255)
                {
                    unsignedValue = 255;
                }
                _8bitData[offsetTo8BitData] = (byte)unsignedValue;
                currentOffset += 2;
                offsetTo8BitData++;
            }
        }

        public Image Get8BitNormalizedImage()
        {
            if (_8bitData == null)
            {
                return null;
            }

            // Decodes the whole 8-bit buffer, header included, as an image file held in memory.
            return Image.FromStream(new MemoryStream(_8bitData));
        }

        public Image Get8BitEnhancedImage(uint numberOfPointsAboveBelow)
        {
            if (_8bitData == null)
            {
                return null;
            }

            // Save current scale
            ushort minValue = _minValue;
            ushort maxValue = _maxValue;

            // New dynamic scale
            _minValue = _histogram.FindEnhancedMinValue(numberOfPointsAboveBelow);
            // Each bound is the first value at which the cumulative count from its end reaches the
            // argument. For example, with counts {10:3, 20:5, 30:4, 40:2} and an argument of 4,
            // the range becomes 20..30.
            _maxValue = _histogram.FindEnhancedMaxValue(numberOfPointsAboveBelow);

            // Update 8 bit image
            Normalize8BitData();

            // Reset to saved scael
            _minValue = minValue;
            // Restoring the scale does not rewrite the buffer, so it keeps the enhanced mapping
            // until the next full Normalize8BitData.
            _maxValue = maxValue;

            return Image.FromStream(new MemoryStream(_8bitData));
        }

        public void SaveAs(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                using(BinaryWriter writer = new BinaryWriter(stream))
                {
                    // Writes the full TotalBytes buffer, including any bytes not yet received,
                    // which remain zero.
                    writer.Write(_data);
                }
            }
            _fileName = fileName;
            // AddData sets the dirty flag again when more data arrives.
            _dirty = false;
        }

        internal void FinalUpdate()
        {
            // Runs the tick logic immediately, which also stops the timer, so samples received
            // since the last tick are converted and UpdateImage is raised without waiting.
            _updateTimer_Tick(null, null);
        }
    }
}
