namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Enumeration that specifies the level of a parameter in the model hierarchy.
    /// </summary>
    public enum ParameterLevel
    {
        /// <summary>
        /// Command level parameter, available when the command is constructed.
        /// </summary>
        Command = 0,

        /// <summary>
        /// Parameter that can vary from cycle to cycle.
        /// </summary>
        PerCycle,

        /// <summary>
        /// Parameter that can vary from channel to channel.
        /// </summary>
        PerChannel
    }

    /// <summary>
    /// Property type hints.
    /// </summary>
    public enum ParameterTypeHint
    {
        /// <summary>
        /// No hint, default value.
        /// </summary>
        None,
        
        /// <summary>
        /// The parameter is known to be an integer.
        /// </summary>
        Integer,
        /// <summary>
        /// Values are implicit, so this is 2 after None and Integer; inserting or reordering
        /// members renumbers every hint below it.
        /// </summary>
        FloatingPoint,
        FloatingPointScientific,
        /// <summary>
        /// This takes the value 4; new hints appended after it leave existing values unchanged.
        /// </summary>
        FloatingPointScientificNegative
    }
}
