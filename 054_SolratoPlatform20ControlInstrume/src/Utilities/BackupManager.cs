/*
 * Writes a snapshot of an IBackupSource's text to a file and keeps the previous file as a ".bak"
 * until the new write succeeds, so a failed write never replaces the last complete copy. Each
 * instance starts its timekeeper when it is constructed. BackupIfNeeded writes only when backups
 * are enabled, the source reports changes, and the configured interval has passed since
 * construction or since the last successful write. Backup and BackupIfNeeded lock on the instance,
 * and BackupIfNeeded calls Backup while holding that lock, which works because Monitor locks are
 * reentrant.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Control.MethodRun.Utils;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
    internal class BackupManager : IBackup
    {
        readonly ITimekeeper _timekeeper;
        readonly IBackupSource _backupSource;
        readonly IFileUtilities _fileUtilities;
        readonly string _backupFileName;
        readonly System.Text.Encoding _encoding;
        readonly long _backupIntervalMilliseconds;
        readonly ILogger _logger;

        public bool Enabled { get; set; } = true;

        public BackupManager(ITimekeeper timekeeper, IFileUtilities fileUtilities, IBackupSource backupSource, string backupFileName, System.Text.Encoding encoding, TimeSpan backupInterval)
        {
            _timekeeper = timekeeper;
            _fileUtilities = fileUtilities;
            _backupSource = backupSource;
            _backupFileName = backupFileName;
            _encoding = encoding;
            // Fractional milliseconds are truncated; TimeSpan.FromMinutes(5) gives 300000.
            _backupIntervalMilliseconds = (long) backupInterval.TotalMilliseconds;

            // Started here so that the first interval is measured from construction.
            _timekeeper.Start();
            _logger = LogManager.GetLogger<BackupManager>(this);
        }

        /// <summary>
        /// Reads FileUtilities.Default at construction time, so a replacement installed later does
        /// not affect this instance.
        /// </summary>
        public BackupManager(IBackupSource backupSource, string backupFileName, System.Text.Encoding encoding, TimeSpan backupInterval)
            : this(new Timekeeper(), FileUtilities.Default, backupSource, backupFileName, encoding, backupInterval)
        {
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static bool TryBackupContentToFile(string fileName, IFileUtilities fileUtilities, IBackupSource source, System.Text.Encoding encoding,
                                                  out Exception exceptionOnFailure)
        {
            try
            {
                // The out parameter must be assigned on every path; null means success.
                exceptionOnFailure = null;
                var backupFileName = fileName + ".bak";
                // A .bak left by an earlier failed run holds the last complete copy, so it is
                // kept and the possibly partial main file is removed instead.
                if (fileUtilities.Exists(backupFileName))
                {
                    fileUtilities.DeleteIfExists(fileName);
                }
                else if (fileUtilities.Exists(fileName))
                {
                    fileUtilities.Move(fileName, backupFileName);
                }
                // If reading the source or writing throws, the .bak stays on disk, and the next
                // call takes the first branch above.
                fileUtilities.WriteAllText(fileName, source.GetBackupData(), encoding);
                // The .bak is removed only after the new content has been written in full.
                fileUtilities.DeleteIfExists(backupFileName);
                return true;
            }
            catch (Exception exception)
            {
                exceptionOnFailure = exception;
                return false;
            }
        }

        public bool Backup()
        {
            lock(this)
            {
                if (!Enabled)
                    return false;

                Exception exception;
                if(TryBackupContentToFile(_backupFileName, _fileUtilities, _backupSource, _encoding, out exception))
                {
                    // Restarted only on success, so after a failed write the elapsed time still
                    // exceeds the interval, and the next BackupIfNeeded call retries if the source
                    // is still dirty.
                    _timekeeper.Restart();
                    return true;
                }
                _logger.Error(exception);
                return false;
            }
        }

        public bool BackupIfNeeded()
        {
            lock(this)
            {
                if (!Enabled)
                    return false;

                if(_backupSource.Dirty == false)
                    return false;
                // Example: with a 300000 ms interval and 120000 ms elapsed, nothing is written and
                // false is returned.
                if(_timekeeper.ElapsedMilliseconds < _backupIntervalMilliseconds)
                    return false;

                return Backup();
            }
        }
    }
}
