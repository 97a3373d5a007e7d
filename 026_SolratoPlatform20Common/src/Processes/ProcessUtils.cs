using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Solrato.Platform20.Common.Processes
{
    public static class ProcessUtils
    {
        /// <summary>
        /// Returns a running process with the specified process id, if a process ID is running in the system. Otherwise
        /// returns null if no process is running.
        /// </summary>
        public static Process GetRunningProcessById(int processId)
        {
            // GetProcessById throws ArgumentException when no process has that id; that is turned
            // into null.
            try
            {
                return Process.GetProcessById(processId);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first running process with the specified process name, if a process is running in the system. Otherwise
        /// returns null if no process is running.
        /// </summary>
        public static Process GetRunningProcess(string processName)
        {
            return GetRunningProcessesWithValidName(processName).FirstOrDefault();
        }

        /// <summary>
        /// Returns running processes with the specified process name, if a process is running in the system. Otherwise
        /// returns an empty list if no processes is running.
        /// </summary>
        public static IEnumerable<Process> GetRunningProcessesWithValidName(string processName)
        {
            return RemoveProcessesWithoutName(GetRunningProcesses(processName));
        }

        private static IEnumerable<Process> GetRunningProcesses(string processName)
        {
            return Process.GetProcessesByName(processName);
        }

        private static IEnumerable<Process> RemoveProcessesWithoutName(IEnumerable<Process> processes)
        {
            // Skips processes whose name came back empty.
            return processes.Where(p => !string.IsNullOrEmpty(p.ProcessName));
        }

        public static IEnumerable<Process> GetRunningOrphanProcesses(string processName)
        {
            return GetRunningProcessesWithValidName(processName).Where(p => p.IsOrphan());
        }

        public static IEnumerable<Process> GetRunningOrphansWithChildProcesses(string processName)
        {
            // Both sequences are lazy, so the orphan query runs again inside each Where. The
            // process snapshot is taken again each time it is enumerated.
            var processes = GetRunningProcessesWithValidName(processName);

            var orphanProcesses = GetRunningOrphanProcesses(processName);
            // Child processes are the ones with the same name whose parent is one of the orphans.
            // Orphans are left out so nothing is listed twice.
            var childProcesses = processes.Where(process => !orphanProcesses.Select(o => o.Id).Contains(process.Id))
                .Where(process => orphanProcesses.Select(o => o.Id).Contains(process.ParentId()));

            var processesToKill = new List<Process>();
            processesToKill.AddRange(orphanProcesses);
            processesToKill.AddRange(childProcesses);
            return processesToKill;
        }

        /// <summary>
        /// Return true if there is any process running in the system with the specific process name, false otherwise.
        /// </summary>
        public static bool IsAnyProcessRunningByName(string processName)
        {
            return GetRunningProcess(processName) != null;
        }

        /// <summary>
        /// Return true if there is any process running in the system with the specific process id, false otherwise.
        /// </summary>
        public static bool IsProcessRunningById(int processId)
        {
            return GetRunningProcessById(processId) != null;
        }
    }
}
