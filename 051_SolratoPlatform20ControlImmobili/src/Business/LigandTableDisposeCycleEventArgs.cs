using System;

namespace Solrato.Platform20.Control.Immobilization.Business
{
    /// <summary>
    /// EventArgs for dispose cycle event.
    /// </summary>
    public class LigandTableDisposeCycleEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="LigandObject"/>.
        /// </summary>
        public LigandObject LigandObject { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LigandTableDisposeCycleEventArgs"/> class.
        /// </summary>
        /// <param name="ligandObject">The ligand object.</param>
        public LigandTableDisposeCycleEventArgs(LigandObject ligandObject)
        {
            // Stored as given; handlers receive the ligand object of the cycle being disposed.
            LigandObject = ligandObject;
        }
    }
}
