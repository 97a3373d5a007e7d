/*
 * Provides two helpers for scaling 16-bit samples. Histogram counts how often each value occurs,
 * keeps the values in ascending order, and finds lower and upper bounds that reach a given number
 * of samples counted from either end. RunningAverage holds the most recent N values in a ring and
 * reports their mean or median, but only once N values have arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.InstrumentTerminal
{
    class Histogram
    {
        /// <summary>
        /// Maps each distinct sample value to its occurrence count; the sorted keys let the bound
        /// searches walk values in order.
        /// </summary>
        private SortedDictionary<ushort, uint> _data = new SortedDictionary<ushort,uint>();

        public void Add(ushort value)
        {
            if (_data.ContainsKey(value))
            {
                _data[value]++;
            }
            else
            {
                _data[value] = 1;
            }
        }

        public int Count
        {
            get { return _data.Count; }
        }

        public ushort FindEnhancedMinValue(uint numberOfPointsBelow)
        {
            uint count = 0;
            ushort[] keys = _data.Keys.ToArray();
            for (int offset = 0; offset < _data.Count; offset++)
            {
                count += _data[keys[offset]];
                // Walks the keys upward, adding their counts. For example, with counts {10:3,
                // 20:5, 30:2} and a threshold of 4, key 10 gives a total of 3 and key 20 gives 8,
                // so 20 is returned.
                if (count >= numberOfPointsBelow)
                {
                    return keys[offset];
                }
            }
            // If the total never reaches the threshold, the largest key is returned.
            return keys[_data.Count - 1];
        }

        public ushort FindEnhancedMaxValue(uint numberOfPointsBelow)
        {
            uint count = 0;
            ushort[] keys = _data.Keys.ToArray();
            // Mirrors FindEnhancedMinValue from the top key down and falls back to the smallest
            // key.
            for (int offset = _data.Count - 1; offset >= 0; offset--)
            {
                count += _data[keys[offset]];
                if (count >= numberOfPointsBelow)
                {
                    return keys[offset];
                }
            }
            return keys[0];
        }

        public ushort[] Keys
        {
            get { return _data.Keys.ToArray(); }
        }
    }

    class RunningAverage
    {
        /// <summary>
        /// Ring of the latest numberOfValues samples; _offset is the slot written next, which is
        /// the oldest value once the ring is full.
        /// </summary>
        private ushort[] _values;
        /// <summary>
        /// Scratch array, so that sorting for the median leaves the ring order intact.
        /// </summary>
        private ushort[] _medianArray;
        private uint _sum;
        private int _count;
        private int _offset;

        public RunningAverage(int numberOfValues)
        {
            _values = new ushort[numberOfValues];
            _medianArray = new ushort[numberOfValues];
        }

        public bool Add(ushort value)
        {
            // Update sum and count
            if (_count < _values.Length)
            {
                _count++;
            }
            else
            {
                // Once the ring is full, the value about to be overwritten is taken out of the
                // sum, keeping _sum equal to the total of the ring.
                _sum = _sum - _values[_offset];
            }
            // Replace oldest values with new
            _values[_offset] = value;
            _sum = _sum + value;
            _offset = (_offset + 1) % _values.Length;

            // Returns true from the numberOfValues-th call onward.
            return (_count >= _values.Length);
        }

        public bool TryGetAverage(out ushort average)
        {
            if (_count < _values.Length)
            {
                average = 0;
                return false;
            }
            // _count equals the ring length here, so this is the mean of exactly the values held
            // in the ring.
            average = (ushort)(_sum/(ulong)_count);
            return true;
        }

        public bool TryGetMedian(out ushort median)
        {
            if (_count < _values.Length)
            {
                median = 0;
                return false;
            }
            _values.CopyTo(_medianArray, 0);
            Array.Sort(_medianArray);
            if ((_count % 2) == 1)
            {
                median = _medianArray[_count / 2];
            }
            else
            {
                // Handles an even length, averaging the two middle values. For example, 1, 5, 3, 9
                // sort to 1, 3, 5, 9 and give (3 + 5) / 2 = 4.
                median = (ushort)((_medianArray[_count / 2 - 1] + _medianArray[_count / 2]) / 2);
            }
            return true;
        }
    }
}
