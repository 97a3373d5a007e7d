// Written for this build: the Solrato.WinService library is not part of the shipped code. It controls one installed
// Windows service through ServiceController and reads/changes its log-on account through WMI (Win32_Service);
// both need a Windows host.
using System;
using System.Management;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace Solrato.WinService
{
    /// <summary>
    /// Keeps one ServiceController for the named service. Each WMI access creates and disposes a
    /// new Win32_Service object.
    /// </summary>
    public sealed class WindowsService : IDisposable
    {
        private readonly ServiceController _controller;

        public WindowsService(string serviceName)
        {
            _controller = new ServiceController(serviceName);
        }

        public ServiceStatus Status
        {
            get
            {
                // ServiceController caches Status after it is first read; without Refresh,
                // repeated reads would keep returning the old state.
                _controller.Refresh();
                switch (_controller.Status)
                {
                    case ServiceControllerStatus.StartPending: return ServiceStatus.Starting;
                    case ServiceControllerStatus.StopPending: return ServiceStatus.Stopping;
                    case ServiceControllerStatus.Running: return ServiceStatus.Running;
                    case ServiceControllerStatus.ContinuePending: return ServiceStatus.Continuing;
                    case ServiceControllerStatus.PausePending: return ServiceStatus.Pausing;
                    case ServiceControllerStatus.Paused: return ServiceStatus.Paused;
                    // Stopped and any state not listed above map to Stopped.
                    default: return ServiceStatus.Stopped;
                }
            }
        }

        /// <summary>The account the service logs on as, e.g. ".\svc" or "CORP\svc".</summary>
        public string ServiceUser
        {
            get
            {
                // StartName holds the account the service logs on as.
                using (ManagementObject service = GetWmiService())
                {
                    return (string)service["StartName"];
                }
            }
        }

        public Task StopService(TimeSpan timeout)
        {
            return Task.Run(() =>
            {
                // Status refreshes first, so Stop is only called on a service that is not already
                // stopped.
                if (Status != ServiceStatus.Stopped)
                {
                    _controller.Stop();
                    // WaitForStatus throws a timeout exception once the timeout passes, which
                    // faults the returned task.
                    _controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
            });
        }

        public Task RestartService(TimeSpan timeout)
        {
            return Task.Run(() =>
            {
                if (Status != ServiceStatus.Stopped)
                {
                    _controller.Stop();
                    _controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
                // The timeout applies to each wait on its own: with 30 seconds, a restart may wait
                // up to 30 for stopping and 30 more for running.
                _controller.Start();
                _controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
            });
        }

        /// <summary>Sets the log-on account; a null password leaves the stored password unchanged.</summary>
        public void SetServiceCredentials(string user, string password)
        {
            using (ManagementObject service = GetWmiService())
            using (ManagementBaseObject parameters = service.GetMethodParameters("Change"))
            {
                // The other Change parameters are left unset, so WMI leaves those settings as they
                // are.
                parameters["StartName"] = user;
                parameters["StartPassword"] = password;
                using (ManagementBaseObject result = service.InvokeMethod("Change", parameters, null))
                {
                    // Change reports failure through ReturnValue rather than an exception; any
                    // nonzero code is thrown with the service name.
                    uint returnValue = Convert.ToUInt32(result["ReturnValue"]);
                    if (returnValue != 0)
                    {
                        throw new InvalidOperationException($"Changing the log on account of service {_controller.ServiceName} failed (Win32_Service.Change returned {returnValue}).");
                    }
                }
            }
        }

        private ManagementObject GetWmiService()
        {
            // The service name goes into the WMI object path between single quotes.
            return new ManagementObject($"Win32_Service.Name='{_controller.ServiceName}'");
        }

        public void Dispose()
        {
            // Only the controller is held across calls; each WMI object is disposed where it is
            // created.
            _controller.Dispose();
        }
    }
}
