namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event args raised when a named status information has been signalled
    /// </summary>
    public class StatusChangedEventArgs : System.EventArgs
    {
        public readonly string Name;
        public readonly string Value;

        /// <summary>
        /// Name and value are stored as given, and either may be null.
        /// </summary>
        public StatusChangedEventArgs(string theName, string theValue)
        {
            Name = theName;
            Value = theValue;
        }
    }
}
