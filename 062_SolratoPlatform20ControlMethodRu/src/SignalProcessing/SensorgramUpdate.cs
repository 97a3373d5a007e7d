using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    /// <summary>
    /// Batch of sensorgram points held as three parallel lists, where index i of each list
    /// describes the same point; Append keeps them aligned only if every update passed in is itself
    /// aligned.
    /// </summary>
    public class SensorgramUpdate
    {
        private List<float> _xValues;
        private List<double> _yValues;
        private List<int> _qValues;

        #region Properties

        /// <summary>
        /// The x-values of the sensorgram update.
        /// </summary>
        public IReadOnlyList<float> XValues { get { return _xValues; } }

        /// <summary>
        /// The y-values of the sensorgram update.
        /// </summary>
        public IReadOnlyList<double> YValues { get { return _yValues; } }

        /// <summary>
        /// A list parallel to <see cref="YValues"/>, indicating the quality of each measurement.
        /// </summary>
        public IReadOnlyList<int> QValues { get { return _qValues; } }

        /// <summary>
        /// True if there are no measurement points in this update.
        /// </summary>
        public bool IsEmpty { get { return _yValues.Count == 0; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the <see cref="SensorgramUpdate"/> class.
        /// </summary>
        public SensorgramUpdate(List<float> xValues, List<double> yValues, List<int> qValues)
        {
            // The lists are stored as given, not copied, so later changes by the caller show
            // through this update and Append grows the caller's lists.
            _xValues = xValues;
            _yValues = yValues;
            _qValues = qValues;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SensorgramUpdate"/> class.
        /// </summary>
        public SensorgramUpdate(float[] xValues, double[] yValues, int[] qValues)
        {
            // Only the x-values may be null here; a null y or q array throws from ToList.
            _xValues = (xValues == null) ? null : xValues.ToList();
            _yValues = yValues.ToList();
            _qValues = qValues.ToList();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SensorgramUpdate"/> class.
        /// </summary>
        public SensorgramUpdate()
        {
            _xValues = new List<float>();
            _yValues = new List<double>();
            _qValues = new List<int>();
        }

        #endregion

        /// <summary>
        /// Appends in place onto this instance's lists; an update built with null x-values makes
        /// this throw.
        /// </summary>
        internal void Append(SensorgramUpdate update)
        {
            _xValues.AddRange(update.XValues);
            _yValues.AddRange(update.YValues);
            _qValues.AddRange(update.QValues);
        }
    }
}
