/*
 * Polls the Windows service SolratoInsightApiServer every three seconds and hands each status it
 * reads to an IServerStatusMessage callback. Polling starts in the constructor, and System.Timers
 * raises ticks on thread-pool threads, so the callback can run off the constructing thread.
 * Dispose unhooks the handler before releasing the timer and the service.
 */
using System;
using System.Timers;
using Solrato.WinService;


namespace Solrato.Insight.Server.Config
{
    internal sealed class ServiceStatusMonitor : IDisposable
    {
        private readonly WindowsService _service;
        private readonly Timer _timer;
        private readonly IServerStatusMessage _messageInterface;


        /// <summary>
        /// Stays MinValue until a poll sees Running while CurrentStatus is not Running.
        /// </summary>
        public DateTimeOffset LastStartedServiceTime { get; private set; } = DateTimeOffset.MinValue;


        public ServiceStatus CurrentStatus { get; private set; } = ServiceStatus.Stopped;


        public ServiceStatusMonitor(IServerStatusMessage messageInterface)
        {
            _messageInterface = messageInterface ?? throw new ArgumentNullException(nameof(messageInterface));
            _service = new WindowsService("SolratoInsightApiServer");
            _timer = new Timer(3000d);
            _timer.Elapsed += OnTimedEvent;
            _timer.AutoReset = true;
            _timer.Enabled = true;
        }


        private void OnTimedEvent(object sender, ElapsedEventArgs e)
        {
            try
            {
                ServiceStatus status = _service.Status;
                // Only a transition into Running stamps the time, so repeated Running polls keep
                // the first timestamp.
                if (status == ServiceStatus.Running && CurrentStatus != ServiceStatus.Running)
                {
                    LastStartedServiceTime = DateTimeOffset.Now;
                }

                CurrentStatus = status;
                // Exceptions from the status read or from this callback end in the empty catch
                // below, so the timer keeps ticking.
                _messageInterface.UpdateServerStatusMessage(status);
            }
            catch (Exception)
            {
            }
        }


        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Elapsed -= OnTimedEvent;
                _timer.Dispose();
            }

            _service?.Dispose();
        }
    }
}
