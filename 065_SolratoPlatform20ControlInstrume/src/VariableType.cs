using System;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    /// <summary>
    /// Type of variable storing a value.
    /// </summary>
    public enum VariableType : byte
    {
        /// <summary>
        /// Number.
        /// </summary>
        Number,

        /// <summary>
        /// String.
        /// </summary>
        String
    }
}
