/*
 * Builds the list of log file paths for an error report from an explicit list given to the
 * constructor and, when config reading is on, from three folders named in appSettings.
 * ReadConfigValues reads each folder key in turn and concatenates what GatherFiles finds.
 * GatherFiles expands environment variables in the path before searching it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Solrato.Platform20.Common.ErrorReport
{
    public class LogfileGetter : ILogfileGetter
    {
        private readonly bool _readConfigFile;

        private readonly List<string> _logFileNames;

        public LogfileGetter(bool readConfigFile, List<string> logFileNames)
        {
            _readConfigFile = readConfigFile;
            _logFileNames = logFileNames;
        }

        public List<string> GetLogFiles()
        {
            List<string> logFiles = new List<string>();
            // With config reading on, the config folders' files come first and the constructor's
            // names are appended after them; duplicates are kept.
            if (_readConfigFile)
            {
                logFiles = ReadConfigValues();
                if (_logFileNames != null && _logFileNames.Any())
                {
                    logFiles.AddRange(_logFileNames);
                }
            }
            else if (_logFileNames != null)
            {
                // With config reading off, the constructor's list instance itself is returned, not
                // a copy; a null list gives the empty list created above.
                logFiles = _logFileNames;
            }

            return logFiles;
        }

        private List<string> ReadConfigValues()
        {
            var logFileNames = new List<string>();
            // A missing key gives null, which GatherFiles passes back as null so the check skips
            // it; a key naming a folder that doesn't exist gives an empty array instead.
            var logFilesInFolderControl = GatherFiles(ConfigurationManager.AppSettings["LogFilesFolderControl"]);

            if (logFilesInFolderControl != null)
            {
                logFileNames = new List<string>(logFilesInFolderControl);
            }

            var logFilesInFolderMainwindow = GatherFiles(ConfigurationManager.AppSettings["LogFilesFolderLogon"]);

            if (logFilesInFolderMainwindow != null)
            {
                var logFileNamesToAdd = new List<string>(logFilesInFolderMainwindow);
                logFileNames.AddRange(logFileNamesToAdd);
            }

            var logFilesInFolderEval = GatherFiles(ConfigurationManager.AppSettings["LogFilesFolderEval"]);

            if (logFilesInFolderEval != null)
            {
                var logFileNamesToAdd = new List<string>(logFilesInFolderEval);
                logFileNames.AddRange(logFileNamesToAdd);
            }

            return logFileNames;
        }

        private static string[] GatherFiles(string logFilesFolder)
        {
            if (logFilesFolder != null)
            {
                var logFilesInFolderControl = new List<string>();
                var logFilesFolderPath = Environment.ExpandEnvironmentVariables(logFilesFolder);

                if (!Directory.Exists(logFilesFolderPath))
                {
                    return Array.Empty<string>();
                }

                string[] files = Directory.GetFiles(logFilesFolderPath, "*.log");

                foreach (string directory in files)
                {
                    // Each *.log name becomes a search pattern with ".*" appended, e.g. app.log
                    // gives app.log.*, so files sharing that name plus a further extension are
                    // collected; the folder is searched again for every log found.
                    logFilesInFolderControl.AddRange(Directory.GetFiles(logFilesFolderPath, Path.GetFileName(directory) + ".*"));
                }

                return logFilesInFolderControl.ToArray();
            }

            return null;
        }
    }
}
