namespace Solrato.Platform20.Common.Help
{
    /// <summary>
    /// This defines all possible help content types.
    /// </summary>
    public enum HelpContentType
    {
        /// <summary>
        /// This is used for development detection and not intended to be used for standard use.
        /// </summary>
        Undefined,
        Control1Series,
        Control8Series,
        /// <summary>
        /// Each type other than Undefined selects a separate set of help content.
        /// </summary>
        GxP,
        Evaluation,

        /// <summary>
        /// Other names callers use for the content types above; Insight is the general help.
        /// </summary>
        Default = Undefined,
        Insight = Undefined,
        GxPFile = GxP,
        Series1 = Control1Series,
        Series2 = Control8Series,
        Series8 = Control8Series
    }
}
