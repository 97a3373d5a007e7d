/*
 * Derives the file names that a size-based rolling log uses and finds its numbered backups. The
 * active file keeps the base name, with .log as the default extension, and backups append a number
 * directly to that name. For example, logs\app.log rolls to app.log1, app.log2 and so on.
 * BackupLog represents one such file and renames it to the next number; RollingFileLogger moves
 * the highest-numbered file first so each target name is free.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Solrato.Insight.Server
{
    public sealed class RollingLogSettings
    {
        public RollingLogSettings(string path, long maxSingleLogSize, int maxRollingLogs) 
            : this(path, maxSingleLogSize, maxRollingLogs, TimeSpan.MaxValue, DateRollover.None)
        {
        }

        public RollingLogSettings(string path, TimeSpan logKeepTime, DateRollover dateRolloverType)
            : this(path, long.MaxValue, 10000, TimeSpan.MaxValue, DateRollover.None)
        {
        }

        private RollingLogSettings(string path, long maxSingleLogSize, int maxRollingLogs, TimeSpan logKeepTime, DateRollover dateRolloverType)
        {
            // A relative path is resolved once, here, against the process's current directory.
            BasePath = Path.GetFullPath(path ?? throw new ArgumentNullException(nameof(path)));
            MaxSingleLogSize = maxSingleLogSize;
            MaxRollingLogs = maxRollingLogs;
            LogKeepTime = logKeepTime;
            DateRollover = dateRolloverType;
        }

        private string BasePath { get; }

        private string LogDirectory => Path.GetDirectoryName(BasePath);

        private string FileNameBase => Path.GetFileNameWithoutExtension(BasePath);

        private string FileExtension
        {
            get
            {
                var defaultExtension = Path.GetExtension(BasePath);
                // A base path without an extension, such as logs\app, still yields logs\app.log.
                return string.IsNullOrEmpty(defaultExtension) ? ".log" : defaultExtension;
            }
        }

        public string ActiveLogPath => Path.Combine(LogDirectory, FileNameBase + FileExtension);

        public string ActiveLogFileName => Path.GetFileName(ActiveLogPath);

        /// <summary>
        /// Invariant formatting appends the digit 1 straight onto the active path, as in app.log1.
        /// </summary>
        public string FirstBackupLogFilePath => System.FormattableString.Invariant($"{ActiveLogPath}{1}");

        public long MaxSingleLogSize { get; }

        public int MaxRollingLogs { get; }

        public TimeSpan LogKeepTime { get; }

        public DateRollover DateRollover { get; }

        public List<BackupLog> GetExistingBackupLogs()
        {
            // The suffix after the active file name is parsed as the backup number, so app.log12
            // gives 12, and ordering is numeric, so app.log2 comes before app.log10.
            return Directory.GetFiles(LogDirectory)
                .Where(MatchesFilename)
                .Select(f => new BackupLog(f, int.Parse(Path.GetFileName(f).Substring(ActiveLogFileName.Length), CultureInfo.InvariantCulture)))
                .OrderBy(f => f.Integer)
                .ToList();
        }

        private bool MatchesFilename(string filePath)
        {
            // Requires the active file name as a case-insensitive prefix followed by digits only:
            // NumberStyles.None rejects signs and spaces, the active file itself has an empty
            // suffix and is excluded, and numbers beyond int range fail to parse.
            return Path.GetFileName(filePath).StartsWith(ActiveLogFileName, StringComparison.OrdinalIgnoreCase) &&
                   int.TryParse(Path.GetFileName(filePath).Substring(ActiveLogFileName.Length), NumberStyles.None, CultureInfo.InvariantCulture, out _);
        }
    }

    public readonly struct BackupLog
    {
        public BackupLog(string fullPath, int integer)
        {
            FullPath = fullPath ?? throw new ArgumentNullException(nameof(fullPath));
            Integer = integer;
        }

        public string FullPath { get; }

        public int Integer { get; }

        public void Delete() => File.Delete(FullPath);

        public BackupLog GetRollOverLog()
        {
            string file = Integer.ToString(CultureInfo.InvariantCulture);
            
            // Replaces the number's digits at the end of the path with the next value, so app.log9
            // becomes app.log10.
            return new BackupLog(System.FormattableString.Invariant($"{FullPath.Substring(0, FullPath.Length - file.Length)}{Integer + 1}"), Integer + 1);
        }

        public BackupLog RollOverToNextLog()
        {
            BackupLog nextLog = GetRollOverLog();
            // File.Move throws if the target already exists, which is why higher numbers must be
            // moved first.
            File.Move(FullPath, nextLog.FullPath);
            return nextLog;
        }
    }
}
