using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for sets of data that has been processed according to time (flow) and assigned channel/flowcell (if any) 
    /// </summary>
    internal class InternalRawDataAddedEventArgs : System.EventArgs
    {
        #region Edit Properties

        public bool IsEventAligned { get; private set; }

        public IReadOnlyList<float> XValues { get; private set; }

        public IReadOnlyList<double> YValues { get; private set; }

        public IReadOnlyList<int> DipWarningsValues { get; private set; }

        #endregion Edit Properties

        /// <summary>
        /// For test purpose only
        /// </summary>
        /// <param name="isEventAligned">Whether event-alignment has been applied</param>
        /// <param name="xValues">Sequential sample times</param>
        /// <param name="yValues">The curve</param>
        /// <param name="dipWarnings">Dip warnings</param>
        public InternalRawDataAddedEventArgs(bool isEventAligned, IReadOnlyList<float> xValues, IReadOnlyList<double> yValues, IReadOnlyList<int> dipWarnings)
        {
            // All lists are held by reference. X, Y and dip-warning lists are not checked to have
            // the same length.
            IsEventAligned = isEventAligned;

            // Use given values
            XValues = xValues;
            YValues = yValues;
            DipWarningsValues = dipWarnings;
        }
    }
}
