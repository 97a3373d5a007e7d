using System;
using System.ServiceModel;
using Solrato.API.Griffin.Contracts;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.GriffinServices
{
    /// <summary>
    /// Relays run progress to the service tool's callback channel. The relay runs inside the
    /// instrument's method run callbacks, so a tool that has gone away is logged and must not
    /// break the run.
    /// </summary>
    internal class MaintenanceCallbackProxy : IMaintenanceCallback
    {
        private readonly IMaintenanceCallback _callback;

        public MaintenanceCallbackProxy(IMaintenanceCallback callback)
        {
            _callback = callback;
        }

        public void ToolReportUpdated(ToolReport report)
        {
            Relay(() => _callback.ToolReportUpdated(report));
        }

        public void MethodStarted(TimeSpan estimatedRuntime)
        {
            Relay(() => _callback.MethodStarted(estimatedRuntime));
        }

        public void MethodReady(bool success, bool aborted, string exitCodeAsText)
        {
            Relay(() => _callback.MethodReady(success, aborted, exitCodeAsText));
        }

        private void Relay(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException || e is ObjectDisposedException)
            {
                LogManager.GetLogger(this).Error(e);
            }
        }
    }
}
