using System;

namespace Solrato.Platform20.Control.Immobilization.Business
{
    /// <summary>
    /// EventArgs for ligand table logic event.
    /// </summary>
    public class LigandTableLogicEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="LigandObject"/>.
        /// </summary>
        public LigandObject LigandObject { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LigandTableLogicEventArgs"/> class.
        /// </summary>
        /// <param name="ligandObject">The ligand object.</param>
        public LigandTableLogicEventArgs(LigandObject ligandObject)
        {
            // Stored as given; a null ligand object is not rejected.
            LigandObject = ligandObject;
        }
    }
}
