namespace Solrato.Platform20.Common.Patterns.Values
{
    /// <summary>
    /// Represents a value that can be read.
    /// </summary>
    public interface IReadOnlyValue<T>
    {
        /// <summary>
        /// Reads the current value.
        /// </summary>
        T GetValue();
    }
}
