/*
 * Holds one batch of curve points as a list of float x values and a list of double y values, which
 * callers can only read; the first constructor keeps the caller's own lists rather than new ones.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    internal class CurveUpdate
    {
        private List<float> _xValues;
        private List<double> _yValues;

        public IReadOnlyList<float> XValues { get { return _xValues; } }
        public IReadOnlyList<double> YValues { get { return _yValues; } }
        /// <summary>
        /// Emptiness is judged from the y list only; the count of x values is not checked.
        /// </summary>
        public bool IsEmpty { get { return _yValues.Count == 0; } }

        public CurveUpdate(List<float> xValues,List<double> yValues)
        {
            _xValues = xValues;
            _yValues = yValues;
        }

        public CurveUpdate()
        {
            _xValues = new List<float>();
            _yValues = new List<double>();
        }
  
    }

}
