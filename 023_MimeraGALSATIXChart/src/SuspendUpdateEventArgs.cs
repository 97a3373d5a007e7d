using System;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This class holds the suspend update event arguments.
    /// </summary>
    public class SuspendUpdateEventArgs:EventArgs
    {
        #region Fields
        /// <summary>
        /// This member holds the suspend update value.
        /// </summary>
        private readonly bool isSuspendUpdate;
        #endregion Fields
        #region Constructors
        /// <summary>
        /// This constructor holds the suspend update.
        /// </summary>
        /// <param name="suspendUpdate">This holds the 'True' or 'False'</param>
        public SuspendUpdateEventArgs(bool suspendUpdate)
        {
            // This only carries the flag. Whatever suspending or resuming updates means is up to
            // the handler.
            this.isSuspendUpdate = suspendUpdate;
        }
        #endregion Constructors
        #region PublicProperties
        /// <summary>
        /// This object holds the suspend update value.
        /// </summary>
        public bool IsSuspendUpdate
        {
            get
            {
                return this.isSuspendUpdate;
            }
        }
        #endregion PublicProperties
    }
}
