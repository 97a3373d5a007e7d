using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.DataProcessing;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for sets of data that has been processed according to time (flow) and assigned channel/flowcell (if any)
    /// </summary>
    public class CurveTimeCorrectionsReadyEventArgs : CurveBaseEventArgs
    {
        /// <summary>
        /// Holds the caller's array without copying it, so later changes to that array show through
        /// TimeCorrections.
        /// </summary>
        private readonly TimeCorrection[] _timeCorrections;
        
        #region Edit Properties

        /// <summary>
        /// Gets the collection of time corrections
        /// </summary>
        public IReadOnlyList<TimeCorrection> TimeCorrections => _timeCorrections;
        
        /// <summary>
        /// Throws when the event was built with a null array.
        /// </summary>
        public int Count => _timeCorrections.Length;

        #endregion Edit Properties

        /// <summary>
        /// For test purpose only
        /// </summary>
        /// <param name="clientCurveDataSlot">Save placeholder for data structure created by client</param>
        /// <param name="timeCorrectionArray">TimeCorrections</param>
        public CurveTimeCorrectionsReadyEventArgs(ClientDataSlot clientCurveDataSlot, TimeCorrection[] timeCorrectionArray) : base(clientCurveDataSlot)
        {
            _timeCorrections = timeCorrectionArray;
        }
    }
}
