/*
 * Reads system-wide available memory in megabytes from a Windows performance counter. It also
 * counts running processes that share this process's name or that have a fixed evaluation process
 * name.
 */
using System;
using System.Diagnostics;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
    class MemoryInfoReader
    {
        private PerformanceCounter _availableMemory = new PerformanceCounter("Memory", "Available MBytes");

        public float GetAvailbleMemoryMb()
        {
            return _availableMemory.NextValue();
        }

        public int GetRunningInstancesCount()
        {
            // The count includes the current process itself.
            return Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length;
        }

        public int GetRunningEvaluationsCount()
        {
            return Process.GetProcessesByName("Solrato.Insight.Evaluation").Length;
        }
    }
}
