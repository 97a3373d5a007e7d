/*
 * Callback contract that ServiceStatusMonitor invokes with each service status it reads.
 */
using Solrato.WinService;


namespace Solrato.Insight.Server.Config
{
    internal interface IServerStatusMessage
    {
        void UpdateServerStatusMessage(ServiceStatus serviceStatus);
    }
}
