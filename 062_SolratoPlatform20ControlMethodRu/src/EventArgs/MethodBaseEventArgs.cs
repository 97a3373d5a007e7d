using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Base event data for method level events. Includes a data slot for storage of data structures created by the client code.
    /// </summary>
    /// <remarks>Essential that MethodRunStartEventArgs is based on MethodBaseEventArgs, because MR only take ownership of method objects
    /// when operation starts, and the users are then still obliged to return objects created in the MethodRunStartEventArgs if he is
    /// interested in this information again</remarks>
    public abstract class MethodBaseEventArgs : System.EventArgs
    {
        #region Constructor(s)

        /// <summary>
        /// Default constructor (discouraged from use, but may be needed for some operations)
        /// </summary>
        protected MethodBaseEventArgs()
        {
        }

        #endregion Constructor(s)

        #region Edit Properties

        #region For framework use

        /// <summary>
        /// Framework-only flag for events that have already been sent. It is internal, so clients
        /// cannot change it.
        /// </summary>
        internal bool HasBeenSent { get; set; }

        #endregion For framework use

        #region For client use

        /// <summary>
        /// User-defined object for use by the client
        /// </summary>
        /// <remarks>May be null</remarks>
        public object ClientMethodData { get; set; }

        #endregion For client use

        #endregion Edit Properties
    }
}
