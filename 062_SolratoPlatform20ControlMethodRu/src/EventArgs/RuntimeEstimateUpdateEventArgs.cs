using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for indicating the client that a new more precise estimate of total runtime has calculated, given by current progress
    /// </summary>
    public class RuntimeEstimateUpdateEventArgs : MethodBaseEventArgs
    {

        #region Edit Properties

        /// <summary>
        /// Gets a host datetime with an estimation of end-of-run progress
        /// </summary>
        public DateTime EstimatedReadyTime { get; private set; }

        /// <summary>
        /// Gets a host datetime with the time the estimate is valid for
        /// </summary>
        public DateTime ValidUntilTime { get; private set; }

        /// <summary>
        /// Gets remaining seconds
        /// </summary>
        public int RemainingSecondsFrom { get; private set; }

        /// <summary>
        /// Gets remaining seconds
        /// </summary>
        public int RemainingSecondsTo { get; private set; }

        public int ProgressFrom { get; private set; }

        public int ProgressTo { get; private set; }

        #endregion Edit Properties

        /// <summary>
        /// All values are stored as given, with no check that From is at most To.
        /// </summary>
        public RuntimeEstimateUpdateEventArgs(DateTime estimatedReadyTime, DateTime validUntilTime, int remainingSecondsFrom, int remainingSecondsTo, int progressFrom, int progressTo) : base()
        {
            EstimatedReadyTime = estimatedReadyTime;
            ValidUntilTime = validUntilTime;
            RemainingSecondsFrom = remainingSecondsFrom;
            RemainingSecondsTo = remainingSecondsTo;
            ProgressFrom = progressFrom;
            ProgressTo = progressTo;
        }

        #region Create New - Debug only

        public override string ToString()
        {
            // The "u" format and invariant culture give the same text on every machine.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "EstimatedReadyTime={0:u}, ValidUnitTime={1:u}, RemainingSecondsFrom={2}, RemainingSecondsTo={3}, ProgressFrom={4}, ProgressTo={5}",
                EstimatedReadyTime, ValidUntilTime, RemainingSecondsFrom, RemainingSecondsTo, ProgressFrom, ProgressTo);
        }

        #endregion Create New - Debug only

    }
}
