using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for sets of data that has been processed according to time (flow) and assigned channel/flowcell (if any) 
    /// </summary>
    internal class InternalCurveValuesAddedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the collection of X values. In the case that this curve is a time-series curve, this property returns an emtpy collection. This saves memory and time.
        /// </summary>
        public IReadOnlyList<float> XValues { get; set; }

        /// <summary>
        /// Gets the collection of Y values.
        /// </summary>
        public IReadOnlyList<double> YValues { get; set; }

        /// <summary>
        /// Initialize a new instance of InternalCurveValuesAddedEventArgs.
        /// </summary>
        /// <param name="xValues">X-values, or if none an empty readonly collection</param>
        /// <param name="yValues">Y-values</param>
        public InternalCurveValuesAddedEventArgs(IReadOnlyList<float> xValues, IReadOnlyList<double> yValues)
        {
            // Stored by reference. Time-series curves pass an empty X list, so XValues.Count can
            // differ from YValues.Count.
            XValues = xValues;
            YValues = yValues;
        }
    }
}
