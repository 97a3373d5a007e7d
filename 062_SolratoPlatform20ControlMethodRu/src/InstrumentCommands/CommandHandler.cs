namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
    /// <summary>
    /// Script lines the run adds around tray commands.
    /// </summary>
    internal static class CommandHandler
    {
        /// <summary>
        /// Follows a ReturnTray in a compiled script. Its instrument text is not part of this code
        /// base, so it is an empty script line, which the instrument skips.
        /// </summary>
        internal const string CommandBeginReturnTray = "";
    }
}
