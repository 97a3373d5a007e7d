using Solrato.Insight.Server.ApiPlugin;
using Solrato.Platform20.Common.Concurrency;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Solrato.Insight.Server
{
    /// <summary>
    /// Log only enqueues. A single background loop writes batches of messages to the file and rolls
    /// it over when it reaches the size limit.
    /// </summary>
    public sealed class RollingFileLogger : IDisposable, ILogger
    {
        private const int DefaultMaxBatchSize = 30;

        /// <summary>
        /// Default settings: a 40 MiB (41943040 bytes) file limit and 10 rolling backups.
        /// </summary>
        public RollingFileLogger(string logFile) : this(new RollingLogSettings(logFile, 41943040, 10), DefaultMaxBatchSize)
        {
        }

        private ConcurrentQueue<LogMessage> MessageQueue { get; } = new ConcurrentQueue<LogMessage>();

        private SemaphoreSlim MessageWait { get; } = new SemaphoreSlim(0);

        private AtomicFlag DisposedFlag { get; } = new AtomicFlag(false);

        public RollingFileLogger(RollingLogSettings logSetting, int maxBatchSize)
        {
            if (maxBatchSize <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maxBatchSize), "message batch size must be positive");
            }

            LogSetting = logSetting ?? throw new ArgumentNullException(nameof(logSetting));
            CurrentLogFile = new LogFile(logSetting.ActiveLogPath);
            MaxBatchSize = maxBatchSize;
            // Starts the writer loop. It ends when a write fails or after Dispose, and then
            // disposes this logger.
            Task.Run(Log);
        }

        private string LogDirectory => Path.GetDirectoryName(CurrentLogFile.FilePath);

        private RollingLogSettings LogSetting { get; }

        private int MaxBatchSize { get; }

        private LogFile CurrentLogFile { get; set; }

        public void Log(string message, LogLevel level = LogLevel.Info)
        {
            if (DisposedFlag.IsSet)
            {
                return;
            }
            // Each queued message gets one semaphore release, so the semaphore count tracks the
            // queue length.
            MessageQueue.Enqueue(new LogMessage(message, DateTimeOffset.Now));
            MessageWait.Release();
        }

        private async void Log()
        {
            var messageBatch = new List<LogMessage>();

            try
            {
                while (true)
                {
                    await MessageWait.WaitAsync();
                    messageBatch.Clear();

                    // A wake-up with an empty queue only happens after the release in Dispose, and
                    // it ends the loop. A write that fails after all retries also stops logging.
                    if (BatchDequeue(messageBatch, MaxBatchSize) == 0 || !(await LogMessages(messageBatch)))
                    {
                        break;
                    }
                }
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                Dispose();
            }
        }

        public async Task<bool> TryWaitUntilFlushed(TimeSpan timeout)
        {
            var stopWatch = Stopwatch.StartNew();

            while (!MessageQueue.IsEmpty && stopWatch.Elapsed < timeout)
            {
                await Task.Delay(100);
            }

            // Returns false if the queue was still not empty when the timeout expired.
            return stopWatch.Elapsed < timeout;
        }

        private async Task<bool> LogMessages(List<LogMessage> messageBatch)
        {
            foreach (var logMessage in messageBatch)
            {
                if (!await TryLog(logMessage))
                {
                    return false;
                }

                // The size check runs after each message, so a file can go over the limit by up to
                // one message.
                if (CurrentLogFile.FileSize >= LogSetting.MaxSingleLogSize)
                {
                    RollOverToNextLog();
                }
            }

            return true;
        }

        private async Task<bool> TryLog(LogMessage message)
        {
            // The Log might fail if the file can not be written to.
            // That could happen if for example we have multiple protocols processing calling this Log and the
            // log files happens to be in a network drive. In that case we want to retry to log the message several times.
            // We have implemented a back-off retry policy by waiting longer each time.

            for (int i = 0; i < 5; i++)
            {
                if (await CurrentLogFile.TryLogAsync(message))
                {
                    return true;
                }

                // The delays are 0, 1, 2, 3 and 4 seconds. The last one still runs after the final
                // failed attempt, so a message can take about 10 seconds to give up on.
                await Task.Delay(TimeSpan.FromSeconds(i));
            }

            return false;
        }

        private void RollOverToNextLog()
        {
            var backupLogs = LogSetting.GetExistingBackupLogs();

            // Move the log files up, sort the move to make sure the highest logs are move first
            backupLogs.Reverse();
            backupLogs = backupLogs.Select(l => l.RollOverToNextLog()).ToList();
            backupLogs.Reverse();

            // Delete log files that exceed the quantity limit
            // the +1 is because the max is set before we move all log files up
            var excessLogsToDelete = backupLogs.Count - LogSetting.MaxRollingLogs + 1;

            while (excessLogsToDelete-- > 0 && backupLogs.Count > 0)
            {
                int lastLogIndex = backupLogs.Count - 1;
                backupLogs[lastLogIndex].Delete();
                backupLogs.RemoveAt(lastLogIndex);
            }

            // Close the current log file and move it to base@1
            CurrentLogFile.Dispose();

            try
            {
                if (File.Exists(LogSetting.FirstBackupLogFilePath))
                {
                    File.Delete(LogSetting.FirstBackupLogFilePath);
                }

                // The active file is closed before the move, and the FileShare setting does not allow
                // a move while it is open.
                File.Move(LogSetting.ActiveLogPath, LogSetting.FirstBackupLogFilePath);
            }
            catch (IOException)
            {
                // The active file is held open elsewhere; keep appending to it and roll over later.
            }

            // Open the log file on base filename, new and empty unless the move did not happen
            CurrentLogFile = new LogFile(LogSetting.ActiveLogPath);
        }

        private int BatchDequeue(List<LogMessage> messages, int maxMessages)
        {
            int i = 0;

            while (i < maxMessages && MessageQueue.TryDequeue(out var msg))
            {
                messages.Add(msg);

                // Necessary to decrement the semaphore since we already decremented it above by 1
                if (i != 0)
                {
                    MessageWait.Wait();
                }

                i++;
            }

            return i;
        }

        /// <summary>
        /// Only the first call does the work. It waits up to 5 seconds for the queue to drain, then
        /// closes the file and releases the semaphore to wake the writer loop.
        /// </summary>
        public void Dispose()
        {
            if (!DisposedFlag.TrySet())
            {
                return;
            }

            var stopWatch = Stopwatch.StartNew();

            while (!MessageQueue.IsEmpty && stopWatch.Elapsed < TimeSpan.FromSeconds(5))
            {
                // Doing Busy Wait here
                Thread.Sleep(100);
            }

            CurrentLogFile?.Dispose();
            MessageWait.Release(); //This will throw it out ouf the wait on this semaphore for real
        }

        public bool IsLevelEnabled(LogLevel level)
        {
            return true;
        }
    }

    internal sealed class LogFile : IDisposable
    {
        private static Encoding UsedEncoding { get; } = Encoding.UTF8;

        public LogFile(string filePath)
        {
            IsDisposed = new AtomicFlag(false);

            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            // Appends to an existing file, and its current length counts toward the size limit.
            // Read sharing lets other processes view the log while it is being written.
            Stream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            TextWriter = new StreamWriter(Stream, UsedEncoding);
            FileSize = Stream.Length;
        }

        public long FileSize { get; private set; }

        public string FilePath => Stream.Name;

        private FileStream Stream { get; }

        private StreamWriter TextWriter { get; }

        private AtomicFlag IsDisposed { get; }

        public async Task<bool> TryLogAsync(LogMessage message)
        {
            try
            {
                if (IsDisposed.IsSet)
                {
                    return false;
                }

                // A blank or whitespace message is written as an empty line without a timestamp.
                var output = string.IsNullOrWhiteSpace(message.Message) ? Environment.NewLine : $"{message.Timestamp:yyyy-MM-dd HH:mm:ss zzz}\t\t{message.Message}{Environment.NewLine}";

                Console.WriteLine(output);

                await TextWriter.WriteAsync(output).ConfigureAwait(false);
                await TextWriter.FlushAsync().ConfigureAwait(false);
                // FileSize is counted in UTF-8 bytes written, excluding the stream's preamble.
                FileSize += UsedEncoding.GetByteCount(output);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Dispose()
        {
            if (IsDisposed.TrySet())
            {
                TextWriter.Dispose();
                Stream.Dispose();
            }
        }
    }
    
    internal readonly struct LogMessage
    {
        public LogMessage(string message, DateTimeOffset timestamp)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
            Timestamp = timestamp;
        }

        public string Message { get; }

        public DateTimeOffset Timestamp { get; }
    }
}
