using System;
using Solrato.Platform20.Control.Interfaces.Defines;

namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    /// <summary>
    /// Event arguments for the MethodStateChanged event.
    /// </summary>
    public class MethodStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// New method state. 
        /// </summary>
        public MethodState State { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="methodState">Method state of the state tracker.</param>
        public MethodStateChangedEventArgs(MethodState methodState)
        {
            // Stores the state as given; the property has no public setter, so it keeps that value
            // for the life of the object.
            State = methodState;
        }
    }
}
