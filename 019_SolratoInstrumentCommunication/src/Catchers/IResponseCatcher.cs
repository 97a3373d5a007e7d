/*
 * Contract for objects that take a command's output lines and its exit code.
 */
namespace Solrato.InstrumentCommunication.Catchers
{
    internal interface IResponseCatcher
    {
        void ReceiveOutput(string output);
        void ReceiveExitCode(ExitCode exitCode);
    }
}
