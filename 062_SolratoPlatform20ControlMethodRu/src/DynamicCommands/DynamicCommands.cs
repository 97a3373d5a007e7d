/*
 * Declares a callback that receives an argument object and an instrument ExitCode.
 */
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun.DynamicCommands
{
  internal delegate void ReplayCommandsReady(object argument, ExitCode exitCode);
}
