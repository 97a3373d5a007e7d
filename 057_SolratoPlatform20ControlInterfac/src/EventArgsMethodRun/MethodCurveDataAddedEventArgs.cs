namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DAL.Entity.Models;

    /// <summary>
    /// Event args for notification of raw curve data added during method execution
    /// </summary>
    public class MethodCurveDataAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the MethodCurveDataAddedEventArgs class
        /// </summary>
        /// <param name="run">The run containing this curve data</param>
        /// <param name="cycle">The cycle containing this curve data</param>
        /// <param name="curve">The curve containing this curve data </param>
        /// <param name="yValues">The Y Response values</param>
        /// <param name="xValues">The X elapsed time values, not sampling rate adjusted</param>
        public MethodCurveDataAddedEventArgs(Run run, Cycle cycle, Curve curve, IEnumerable<double> yValues, 
            IEnumerable<float> xValues, IEnumerable<int> dipValues)
        {
            // Run, cycle and curve are kept by reference.
            Run = run;
            Cycle = cycle;
            Curve = curve;

            // A null dip sequence leaves DipValues null. Receivers check it to tell dip mode
            // apart.
            if (dipValues != null)
                DipValues = dipValues.ToArray();

            // Y and X are copied to arrays, so later changes to the source sequences are not seen.
            // Null sequences throw here.
            YValues = yValues.ToArray();
            XValues = xValues.ToArray();
        }

        public Run Run { get; private set; }
        public Cycle Cycle { get; private set; }
        public Curve Curve { get; private set; }
        
        /// <summary>
        /// These will be null when not in dip mode.
        /// </summary>
        public IReadOnlyList<int> DipValues { get; private set; }

        public IReadOnlyList<double> YValues { get; private set; }
        public IReadOnlyList<float> XValues { get; private set; }
    }
}
