namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Interface for instrument package callbacks containing exit code from instrument package
    /// </summary>
    public interface IInstrumentExitCode
    {
        /// <summary>
        /// Determines if the current action has been aborted.
        /// </summary>
        bool IsAborted { get; }

        /// <summary>
        /// Determines if the current action and number of fails, and if there are any error ID for that activity.
        /// </summary>
        bool IsError { get; }

        /// <summary>
        /// Determines if the current action has lost conection to instrument.
        /// </summary>
        bool IsConnectionLost { get; }

        /// <summary>
        /// Returns the error id for the activity
        /// </summary>
        string ErrorId { get; }

        /// <summary>
        /// Returns the ID specifying the step of the command sequence of a method run.
        /// </summary>
        string CommandId { get; }

        /// <summary>
        /// Returns the id of the library the exit code was returned from.
        /// </summary>
        string LibraryId { get; }

        /// <summary>
        /// Returns descriptive text about the exit code.
        /// </summary>
        /// <returns>Exit code text</returns>
        string ToString();
    }
}
