/*
 * Appends the process's private memory size to each Info message. Info hands the work to the
 * dispatcher of the thread that built the object at ContextIdle priority, so the line is written
 * only once that dispatcher reaches idle work. InfoAction then forces full collections and reads
 * the size, and a first failure turns measuring off for good.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime;
using System.Windows.Threading;

namespace Solrato.Platform20.Common.Logging
{
    /// <summary>
    /// This logger adds memory info to the Info message in order to diagnose out of memory cases.
    /// </summary>
    public sealed class LoggerWithMemoryInfo
    {
        /// <summary>
        /// Cleared after the first failed measurement and stays false for the object's lifetime.
        /// </summary>
        private bool _isMemoryInfoAvailable = true;
        private readonly Dispatcher? _myDispatcher;
        private readonly ILogger _logger;

        public LoggerWithMemoryInfo(ILogger logger)
        {
            _myDispatcher = Dispatcher.CurrentDispatcher;
            _logger = logger;
        }

        public void Info(string message)
        {
            if (_myDispatcher != null)
                _myDispatcher.InvokeAsync(
                    () =>
                        {
                            InfoAction(message);
                        }, DispatcherPriority.ContextIdle);
            else
                InfoAction(message);
        }

        private void InfoAction(string message)
        {
            var privateMemory = FetchPrivateMemorySize();
            // Bytes divided by 1048576 give megabytes: 157286400 bytes is written as 150.00 MB,
            // with the decimal mark of the current culture.
            var privateMemoryString = privateMemory.HasValue
                                          ? (privateMemory.Value / 1048576.0).ToString(
                                              "0.00 MB",
                                              CultureInfo.CurrentCulture)
                                          : "Not available";
            _logger.Info(message + ". Private memory size: " + privateMemoryString);
        }

        private long? FetchPrivateMemorySize()
        {
            if (!_isMemoryInfoAvailable)
            {
                return null;
            }
            try
            {
                GarbageCollect();
                Process currentProcess = Process.GetCurrentProcess();
                // Refresh drops the Process object's cached figures, so the size read after the
                // collections is current.
                currentProcess.Refresh();
                return currentProcess.PrivateMemorySize64;
            }
            catch
            {
                _isMemoryInfoAvailable = false;
                return null;
            }
        }

        // As many times as necessary to actually collect all heap - see .Net docs
        private static void GarbageCollect()
        {
            for (int i = 0; i < 3; i++)
            {
                // Set on each pass because the runtime returns this mode to default after a
                // compacting collection of the large object heap.
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true, true);
                // Finalizers that ran may release more objects, which the next of the three passes
                // can then collect.
                GC.WaitForPendingFinalizers();
            }
        }
    }
}
