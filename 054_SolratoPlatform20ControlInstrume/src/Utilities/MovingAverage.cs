/*
 * Keeps the last windowSize integers in a queue with a running long sum and returns their mean,
 * truncated to an integer. With window 3, adding 1, 2 and 4 gives sum 7 and average 2; adding 10
 * then drops the 1, giving 16 and 5.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
    internal class MovingAverage
    {
        readonly int _windowSize;
        long _sum;
        readonly Queue<int> _values = new Queue<int>();

        /// <summary>
        /// Until the window fills, AverageValue averages only the values seen so far.
        /// </summary>
        public bool IsValid { get { return _values.Count >= _windowSize; } }
        public int AverageValue { get { return (int)(_sum / _values.Count); } }

        public MovingAverage(int windowSize)
        {
            _windowSize = windowSize;
            _sum = 0;
        }

        public int CalculateNewAverage(int value)
        {
            _sum += value;
            _values.Enqueue(value);
            if (_values.Count > _windowSize)
            {
                var removedValue = _values.Dequeue();
                _sum -= removedValue;
            }
            return AverageValue;
        }
    }
}
