/*
 * Fronts an optional SensorgramFilter. When it is null, Delay reads 0, delay and configuration
 * writes are ignored, and the curves it creates pass data through unfiltered. Each created curve
 * gets its own new FilterCurve built over the same shared filter.
 */
using System.Collections.Generic;
using Solrato.SignalProcessing.Filtering;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    public sealed class MathLabSensorgramFilterRoot : IMathLabSensorgramFilterRoot
    {
        private readonly SensorgramFilter _sensorgramFilter;

        public MathLabSensorgramFilterRoot(SensorgramFilter sensorgramFilter, short defaultDelay)
        {
            _sensorgramFilter = sensorgramFilter;
            DefaultDelay = defaultDelay;
        }

        /// <summary>
        /// Set once at construction; reading or writing Delay does not change it.
        /// </summary>
        public short DefaultDelay { get; }

        public short Delay
        {
            get { return _sensorgramFilter == null ? (short)0 : _sensorgramFilter.GetDelay(); }
            set { if (_sensorgramFilter != null) _sensorgramFilter.SetDelay(value); }
        }

        public void SetConfigParameters(Dictionary<string,float> parameters)
        {
            _sensorgramFilter?.SetConfigParameters(parameters);
        }

        public IMathLabSensorgramFilterCurve CreateMathLabSensorgramFilterCurve()
        {
            return new MathLabSensorgramFilterCurve(_sensorgramFilter == null ? null : new FilterCurve(_sensorgramFilter));
        }
    }
}
