/*
 * Finds a process's parent through Windows performance counters of the Process category.
 * FindIndexedProcessName maps a process id to its counter instance name; processes that share a
 * name get the instances name, name#1, name#2 and so on. The Creating Process ID counter of that
 * instance then gives the parent id. IsOrphan treats a parent id that matches no running process
 * as orphaned, while ParentId returns the raw id.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Solrato.Platform20.Common.Processes
{
    public static class ProcessExtensions
    {
        private static string FindIndexedProcessName(int pid)
        {
            var processName = Process.GetProcessById(pid).ProcessName;
            if (string.IsNullOrEmpty(processName))
            {
                throw new InvalidOperationException(
                    $"The process with process id {pid} has no process name.");
            }
            var processesByName = Process.GetProcessesByName(processName);

            for (var index = 0; index < processesByName.Length; index++)
            {
                // Example: with three processes named app, the instances checked are app, app#1
                // and app#2, and the first whose ID Process counter equals pid is returned.
                var processIndexdName = index == 0
                    ? processName
                    : $"{processName}#{index}";
                var processId = new PerformanceCounter("Process", "ID Process",
                    processIndexdName);
                if ((int) processId.NextValue() == pid)
                {
                    return processIndexdName;
                }
            }

            // Null is returned when no instance matches. The two lookup methods below then throw
            // ArgumentException for it.
            return null;
        }

        private static Process FindProcessFromIndexedProcessName(string indexedProcessName)
        {
            if (string.IsNullOrEmpty(indexedProcessName))
            {
                throw new ArgumentException("Cannot find process from empty name.",
                    nameof(indexedProcessName));
            }

            var parentId = new PerformanceCounter("Process", "Creating Process ID",
                indexedProcessName);
            return ProcessUtils.GetRunningProcessById((int)parentId.NextValue());
        }

        private static Process Parent(this Process process)
        {
            return FindProcessFromIndexedProcessName(FindIndexedProcessName(process.Id));
        }

        public static bool IsOrphan(this Process process)
        {
            return Parent(process) == null;
        }

        private static int FindPidFromIndexedProcessName(string indexedProcessName)
        {
            if (string.IsNullOrEmpty(indexedProcessName))
            {
                throw new ArgumentException("Cannot find process id from empty name.",
                    nameof(indexedProcessName));
            }

            var parentId = new PerformanceCounter("Process", "Creating Process ID",
                indexedProcessName);
            return (int) parentId.NextValue();
        }

        public static int ParentId(this Process process)
        {
            return FindPidFromIndexedProcessName(FindIndexedProcessName(process.Id));
        }
    }
}
