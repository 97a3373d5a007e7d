namespace Solrato.Platform20.Control.Configuration.AssemblyConfiguration
{
    /// <summary>
    /// Interface for replacing placeholders in strings.
    /// </summary>
    public interface IStringReplacer
    {
        /// <summary>
        /// Replaces the placeholders in a string.
        /// </summary>
        /// <param name="value">The string to be replaced in</param>
        /// <returns>Replaced string</returns>
        string Replace(string value);
    }
}
