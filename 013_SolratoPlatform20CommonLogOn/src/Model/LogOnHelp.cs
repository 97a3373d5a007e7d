/*
 * Builds file paths to HTML help topics stored in a Help/Logon folder beside the executing
 * assembly, and opens a topic by starting its path as a process.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Solrato.Platform20.Common.LogOn.Model
{
    /// <summary>
    /// Class encapsulates helper methods and constants for LogOn help
    /// </summary>
    public static class LogOnHelp
    {
        /// <summary>
        /// Topic file names, passed as the topic argument below.
        /// </summary>
        public const string LogOn = "GUID-2B6E99D7-D4E4-46C0-8A77-BAF80C404B06.html";
        public const string LogOnDatabaseSettings = "GUID-A42DF07F-9D43-472B-95EE-6428171B1954.html";
        public const string LogOnLicenseSettings = "GUID-4EA91F00-DB67-44CC-BC27-7B31FCF69589.html";


        public static void ShowHelp(string topic)
        {
            Process.Start(GetLogonHelpFilePath(topic));
        }

        public static string GetLogonHelpFilePath(string topic)
        {
            // Adds no check that the file exists; the topic is appended as given after the
            // assembly directory and the Help and Logon folder names.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar + @"Help" + Path.DirectorySeparatorChar + @"Logon" + Path.DirectorySeparatorChar + topic;
        }
    }
}
