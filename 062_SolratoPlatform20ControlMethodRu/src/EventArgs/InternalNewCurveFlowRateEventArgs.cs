namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for sets of data that has been processed according to time (flow) and assigned channel/flowcell (if any)
    /// </summary>
    internal class InternalNewCurveFlowRateEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the time at which the flow rate changes
        /// </summary>
        public readonly float FromTime;

        /// <summary>
        /// Gets the flow rate
        /// </summary>
        public readonly float FlowRate;

        /// <summary>
        /// Gets the max event alignment delay time
        /// </summary>
        public readonly float MaxEventAlignmentDelayTime;

        /// <summary>
        /// Read-only fields fixed at construction. Flow rate and times are stored without range
        /// checks.
        /// </summary>
        public InternalNewCurveFlowRateEventArgs(float fromTime, float flowRate, float maxEventAlignmentDelayTime)
        {
            FromTime = fromTime;
            FlowRate = flowRate;
            MaxEventAlignmentDelayTime = maxEventAlignmentDelayTime;
        }
    }
}
