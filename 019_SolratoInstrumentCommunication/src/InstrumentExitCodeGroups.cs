// Exit code numbers of the instrument firmware. Its own definitions are not part of this code
// base; the values below are the ones this library and the simulator stand-in agree on.
namespace Solrato.InstrumentCommunication
{
    /// <summary>Exit code groups of the instrument firmware.</summary>
    internal enum ExitCodeGroupId
    {
        SpecialServices = 2
    }

    /// <summary>Exit codes of the special services group.</summary>
    internal enum ExitCodeSpecialServicesGroupExitCodes
    {
        FileNotFound = 2
    }

    /// <summary>Severity part of a traceable exit code.</summary>
    internal enum TraceableExitCodeInt
    {
        Error = 1
    }
}
