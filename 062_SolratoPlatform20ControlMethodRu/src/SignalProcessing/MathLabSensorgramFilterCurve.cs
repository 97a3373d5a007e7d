/*
 * Wraps an optional FilterCurve and passes filtering and flush calls through to it. When no curve
 * is held, filtering returns the input unchanged and flushing returns nothing. Disposal releases
 * the curve and clears the field, so later calls take the pass-through branches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.SignalProcessing.Filtering;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    public class MathLabSensorgramFilterCurve : IMathLabSensorgramFilterCurve, IDisposable
    {
        private FilterCurve _filterCurve;

        public MathLabSensorgramFilterCurve(FilterCurve filterCurve)
        {
            _filterCurve = filterCurve;
        }

        ~MathLabSensorgramFilterCurve()
        {
            Dispose(false);
        }

        public void SetDeltaX(int deltaX)
        {
            if (_filterCurve == null) return;
            _filterCurve.DeltaX = deltaX;
        }

        public IList<double> FilterSensorgramData(double[] yArray, ref int[] qualityArray, int resampleDeltaX)
        {
            // With no curve, the samples come back as a list and qualityArray is left as passed.
            if (_filterCurve == null) return yArray.ToList();
            return _filterCurve.FilterSensorgramData(yArray, ref qualityArray, false, resampleDeltaX);
        }

        public IList<double> FlushLastData(ref int[] qualityArray, int resampleDeltaX)
        {
            if (_filterCurve == null)
            {
                // Flushing with no curve yields empty quality and sample outputs.
                qualityArray = new int[0];
                return new List<double>();
            }
            return _filterCurve.FlushLastData(ref qualityArray, null,  resampleDeltaX, null);
        }

        #region IDisposable Members

        /// <summary>
        /// Dispose parent and own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer also reaches this with disposing false. Because the field is cleared,
            // a second Dispose does nothing.
            if (_filterCurve != null)
            {
                _filterCurve.Dispose();
                _filterCurve = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
