using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.DataProcessing;

using Interpol = Solrato.Platform20.Control.MethodRun.SignalProcessing.Interpolation;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    internal class SensorgramTimeAlignerForCurve : ISensorgramTimeAlignerForCurve
    {
        private readonly ITimeCorrector _timeCorrector;
        private readonly int _xSourceOffsetMillis;
        private int _xDestinationOffsetMillis;
        private readonly int _xDeltaMillis;
        private int _delayTimeMillis;

        private List<double> _yValues = new List<double>();
        private List<int> _qValues = new List<int>();
        /// <summary>
        /// -1 means no point has been output yet.
        /// </summary>
        private int _lastCalculatedIndex = -1;

        public bool Enabled { get { return true; } }

        public SensorgramTimeAlignerForCurve(ITimeCorrector timeCorrector, int xSourceOffsetMillis,
            int xDestinationOffsetMillis, int xDeltaMillis, int delayTimeMillis)
        {
            this._timeCorrector = timeCorrector;
            this._xSourceOffsetMillis = xSourceOffsetMillis;
            this._xDestinationOffsetMillis = xDestinationOffsetMillis;
            this._xDeltaMillis = xDeltaMillis;
            this._delayTimeMillis = delayTimeMillis;
        }

        public void SetDelayTime(int delayTimeMillis)
        {
            _delayTimeMillis = delayTimeMillis;
        }

        /// <summary>
        /// Calculate time corrected values for x and y in the index range specified.
        /// For each destination time the source time is taken from the time corrector,
        /// and the y value is calculated by linear interpolation of the buffered values.
        /// The calculation stops at the first point that would have to be extrapolated
        /// after the end of the buffer.
        /// </summary>
        /// <param name="fromIndex">the first index to calculate</param>
        /// <param name="toIndex">the last index, inclusive</param>
        /// <returns>an update with the xValues, yValues and qValues</returns>
        public SensorgramUpdate CalculateNewValues(int fromIndex, int toIndex)
        {
            var xValuesList = new List<float>();
            var yValuesList = new List<double>();
            var qValuesList = new List<int>();
            // Destination times are evenly spaced from the destination offset, e.g. offset 0,
            // delta 100, fromIndex 3 gives 300 ms.
            var destinationTimeMillis = _xDestinationOffsetMillis + _xDeltaMillis * fromIndex;
            for (int i = fromIndex; i <= toIndex; i++)
            {
                // calculate sensorgram by linear interpolation
                var sourcedestinationTimeMillis = _timeCorrector.GetCorrectedTimeMillis(destinationTimeMillis);
                var point = InterpolateValueAtTime(sourcedestinationTimeMillis);

                // If time correction was extrapolated after the end of the buffer,
                // updates is discarded and time corrector is resumed once the buffer gets reloaded.
                if (point.Interpolation == Interpol.ExtrapolatedAfter)
                    break;

                xValuesList.Add(Common.MillisToSeconds(destinationTimeMillis));
                yValuesList.Add(point.Y);
                qValuesList.Add(point.DipWarning);
                destinationTimeMillis += _xDeltaMillis;
            }

            return new SensorgramUpdate(xValuesList, yValuesList, qValuesList);
        }

        public SensorgramPoint InterpolateValueAtTime(int timeMillis)
        {
            var timeSeconds = timeMillis / 1000.0;
            // Integer division gives the sample at or before the time; times before the first
            // sample clamp to index 0.
            var indexBefore = (timeMillis - _xSourceOffsetMillis) / _xDeltaMillis;
            if (indexBefore < 0)
                indexBefore = 0;
            var timeAfterMillis = _xSourceOffsetMillis + _xDeltaMillis * indexBefore;
            if (indexBefore >= _yValues.Count - 1)
            {
                // At the buffer end only a time not later than the last sample counts as
                // interpolated; anything later is extrapolated.
                var interpolation = (indexBefore < _yValues.Count && timeMillis <= timeAfterMillis)
                    ? Interpol.Interpolated
                    : Interpol.ExtrapolatedAfter;
                indexBefore = _yValues.Count - 1;
                return new SensorgramPoint(timeSeconds, _yValues[indexBefore], _qValues[indexBefore], interpolation);
            }
            if (timeAfterMillis >= timeMillis)
                return new SensorgramPoint(timeSeconds, _yValues[indexBefore], _qValues[indexBefore],
                    (timeAfterMillis == timeMillis)? Interpol.Exact : Interpol.ExtrapolatedBefore);
            var timeBefore = timeAfterMillis/ 1000.0;
            var y = _yValues[indexBefore]
                          + (timeSeconds - timeBefore) * (_yValues[indexBefore + 1] - _yValues[indexBefore])
                          / (_xDeltaMillis / 1000.0);
            // Quality flags of both neighbours are OR-ed so a warning on either side is kept.
            var q = _qValues[indexBefore] | _qValues[indexBefore + 1];
            return new SensorgramPoint(timeSeconds, y, q);
        }

        public SensorgramUpdate AddAndCalculateNewData(SensorgramUpdate newData)
        {
            if (newData.IsEmpty)
                return newData;

            _yValues.AddRange(newData.YValues);
            _qValues.AddRange(newData.QValues);

            var lastIndex = _yValues.Count - 1;
            if (lastIndex < 0)
                return new SensorgramUpdate();

            // The last delay-worth of samples is held back, e.g. 2000 ms delay at 100 ms spacing
            // keeps back 20 points.
            int delayIndices = (_delayTimeMillis / _xDeltaMillis);
            var lastCalculatedIndex = _lastCalculatedIndex < 0 ? 0 : _lastCalculatedIndex;
            if (lastIndex - delayIndices >= lastCalculatedIndex)
            {
                var startIndex = _lastCalculatedIndex + 1;
                var stopIndex = lastIndex - delayIndices;
                if (startIndex <= stopIndex)
                {
                    var updateValue = this.CalculateNewValues(startIndex, stopIndex);
                    // Advanced by the count actually returned, since the calculation may stop
                    // early at the buffer end.
                    _lastCalculatedIndex += updateValue.XValues.Count;
                    return updateValue;
                }
            }
            return new SensorgramUpdate();
        }

        // called when last sensorgram data response has arrived (runFinished or cycle finish)
        public SensorgramUpdate Flush()
        {
            var lastBufferIndex = _yValues.Count - 1;
            if (lastBufferIndex < 0)
                return new SensorgramUpdate();

            var lastBufferDestinationTimeMillis = _xSourceOffsetMillis + (_xDeltaMillis * lastBufferIndex);
            int startIndex = _lastCalculatedIndex + 1;
            int stopIndex = _yValues.Count - 1;
            int correction = Common.SecondsToMillis(_timeCorrector.GetTimeCorrection(lastBufferDestinationTimeMillis));
            // A negative correction trims that many samples from the end, since they would map
            // past the buffer.
            if (correction < 0)
                stopIndex += correction / _xDeltaMillis;
            if (startIndex <= stopIndex)
            {
                // the last indices are not aligned in time
                var updateValue = this.CalculateNewValues(startIndex, stopIndex);
                _lastCalculatedIndex += updateValue.XValues.Count;
                return updateValue;
            }
            return new SensorgramUpdate();
        }
    }
}
