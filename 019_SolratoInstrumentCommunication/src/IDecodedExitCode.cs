/*
 * Pairs an exit code with names and readable descriptions for its command, library, error and
 * part.
 */
namespace Solrato.InstrumentCommunication
{
    public interface IDecodedExitCode
    {
        ExitCode ExitCode { get; }
        string CommandName { get; }
        string LibraryName { get; }
        string ErrorDescription { get; }
        string PartDescription { get; }
        string CommandDescription { get; }
    }
}
