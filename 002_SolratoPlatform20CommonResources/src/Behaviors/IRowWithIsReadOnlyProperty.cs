namespace Solrato.Platform20.Common.Resources.Behaviors
{
    /// <summary>
    /// Interface used for rows to indicate IsReadOnly
    /// </summary>
    public interface IRowWithIsReadOnlyProperty
    {
        /// <summary>
        /// Indicates IsReadOnly
        /// </summary>
        bool IsReadOnly { get; }
    }
}
