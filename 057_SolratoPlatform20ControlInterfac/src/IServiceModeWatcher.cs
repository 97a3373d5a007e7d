namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Reports whether the application is in service mode.
    /// </summary>
    public interface IServiceModeWatcher
    {
        /// <summary>
        /// IsServiceMode indicates if service mode is open.
        /// </summary>
        bool IsServiceMode { get; }
    }
}
