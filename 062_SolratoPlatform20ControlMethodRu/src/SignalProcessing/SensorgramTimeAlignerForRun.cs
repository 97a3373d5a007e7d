using Solrato.Platform20.Control.MethodRun.DataProcessing;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    /// <summary>
    /// Holds information about whether the time alignment is enabled and the default delay time
    /// Also, holds holds information about the upper and lower limits on alignment length
    /// in order to find good response values used to determine the time correction polynomial.
    /// </summary>
    internal class SensorgramTimeAlignerForRun
    {
        private bool _currentlyEnabled;

        /// <summary>
        /// Time corrector of the curve aligner created last.
        /// </summary>
        private CappedTimeCorrector _cappedTimeCorrector;

        public bool EnabledFromConfig { get; private set; }
        /// <summary>
        /// Alignment is on only when configuration allows it and it has not been turned off during
        /// the cycle.
        /// </summary>
        public bool Enabled { get { return EnabledFromConfig && _currentlyEnabled; } set { _currentlyEnabled = value;} }

        /// <summary>
        /// How early the time corrector is used (compared to, 0 placed at start of transfer phase)
        /// </summary>
        public int MinTimeMillis { get; private set; }
        /// <summary>
        /// How long is the evaluation of the time corrector data. Or, How long the data is recalculated.
        /// </summary>
        public int MaxTimeMillis { get; private set; }
        /// <summary>
        /// Delay time from the configuration. DelayTimeMillis is reset to it at cycle start.
        /// </summary>
        public int DefaultDelayTimeMillis { get; private set; }
        /// <summary>
        /// Delay time given to the curve aligners created next.
        /// Defaults to DefaultDelayTimeMillis.
        /// </summary>
        public int DelayTimeMillis { get; set; }

        public SensorgramTimeAlignerForRun(bool enabledFromConfig, int minTimeMillis, int maxTimeMillis, int defaultDelayMillis)
        {
            EnabledFromConfig = enabledFromConfig;
            MinTimeMillis = minTimeMillis;
            MaxTimeMillis = maxTimeMillis;
            DefaultDelayTimeMillis = defaultDelayMillis;
            DelayTimeMillis = defaultDelayMillis;
            Enabled = enabledFromConfig;
        }

        public void ResetAtCycleStart()
        {
            // Both the on/off switch and the delay go back to their configured values at each
            // cycle start.
            Enabled = EnabledFromConfig;
            DelayTimeMillis = DefaultDelayTimeMillis;
        }
        /// <summary>
        /// Creates the time aligner for one curve, or a disabled one when alignment is off.
        /// </summary>
        internal ISensorgramTimeAlignerForCurve CreateSensorgramTimeAlignerForCurve(bool enabled, ITimeCorrector timeCorrector, int xOffsetMillis, int xDeltaMillis, string cycleAndCurveNameForLog)
        {
            if (Enabled && enabled)
            {
                // Each enabled curve gets a corrector capped to the min and max times; only the
                // last one is kept in this field.
                _cappedTimeCorrector = new CappedTimeCorrector(timeCorrector, MinTimeMillis, MaxTimeMillis, cycleAndCurveNameForLog);
                // Source and destination offsets start equal, so only the time correction shifts
                // the data.
                return new SensorgramTimeAlignerForCurve(_cappedTimeCorrector, xOffsetMillis, xOffsetMillis, xDeltaMillis, DelayTimeMillis);
            }
            else
            {
                return new DisabledSensorgramTimeAlignerForCurve();
            }
        }
    }
}
