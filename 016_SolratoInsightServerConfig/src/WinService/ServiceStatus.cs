// Written for this build: the Solrato.WinService library is not part of the shipped code. The states of a Windows
// service as ServiceController reports them.
namespace Solrato.WinService
{
    public enum ServiceStatus
    {
        Stopped,
        Starting,
        Stopping,
        Running,
        Continuing,
        Pausing,
        Paused
    }
}
