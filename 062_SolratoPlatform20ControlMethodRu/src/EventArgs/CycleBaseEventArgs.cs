using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Base event data for cycle level events. Includes a data slot for storage of data structures created by the client code.
    /// </summary>
    public abstract class CycleBaseEventArgs : MethodBaseEventArgs
    {
        #region Constructor(s)

        /// <summary>
        /// Default constructor (discouraged from use, but may be needed for some operations)
        /// </summary>
        protected CycleBaseEventArgs() : base()
        {
        }

        #endregion Constructor(s)


        #region Edit Property(s)

        #region For use by client

        /// <summary>
        /// User-defined object for use by the client for storage per cycle
        /// </summary>
        /// <remarks>May be null</remarks>
        public object ClientCycleData { get; set; }

        #endregion For use by client

        #endregion Edit Property(s)
    }
}
