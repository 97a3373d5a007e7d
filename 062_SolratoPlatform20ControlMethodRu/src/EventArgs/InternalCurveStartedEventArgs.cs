namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for sets of data that has been processed according to time (flow) and assigned channel/flowcell (if any) 
    /// </summary>
    internal class InternalCurveStartedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public InternalCurveStartedEventArgs()
        {
        }
    }
}
