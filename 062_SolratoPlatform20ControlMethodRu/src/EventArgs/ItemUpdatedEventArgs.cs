using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event args raised when an item has been updated
    /// </summary>
    public class ItemUpdatedEventArgs : System.EventArgs
    {
        #region Edit Properties

        public MethodTraceItem Item { get; private set; }

        #endregion Edit Properties

        internal ItemUpdatedEventArgs(MethodTraceItem item)
        {
            // Wraps the updated item as given.
            Item = item;
        }
    }
}
