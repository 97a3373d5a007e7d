namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// For easier manipulation of a value of a time delta.
    /// </summary>
    public class TimeOffset
    {
        public int Offset { get; set; }

        public TimeOffset(int theOffset)
        {
            Offset = theOffset;
        }

        public TimeOffset() : this(0) { }
    }
}
