/*
 * Appends trace lines to a text file whose path has environment variables expanded once, in the
 * constructor. Once the file exceeds MaxLength bytes it is rolled over to a single .bak copy.
 * Failures are counted, and writing stops after more than 20 in a row.
 */
using System;
using System.IO;
using System.Text;

namespace Solrato.InstrumentCommunication.Trace
{
    /// <summary>
    ///     Logs to a text file, with simple roll-over.
    /// </summary>
    public class LogFileWriter : LogWriterBase
    {
        private int _failCount;

        public LogFileWriter(string fileName, int maxLength)
        {
            FileName = Environment.ExpandEnvironmentVariables(fileName);
            MaxLength = maxLength;
        }

        public string FileName { get; }

        public int MaxLength { get; }

        public bool Enabled { get; set; } = true;

        protected override void WriteLine(string message)
        {
            if (!Enabled)
            {
                return;
            }

            lock (this)
            {
                try
                {
                    // limit log file size, if needed;
                    if (File.Exists(FileName) && new FileInfo(FileName).Length > MaxLength)
                    {
                        // The size check runs before the write, so the file can exceed MaxLength
                        // by one message; the older backup is deleted, so only one is kept.
                        var backup = FileName + ".bak";
                        if (File.Exists(backup))
                        {
                            File.Delete(backup);
                        }

                        File.Move(FileName, backup);
                    }

                    message += Environment.NewLine;
                    File.AppendAllText(FileName, message, Encoding.GetEncoding(1252));

                    // Reset on success, so only consecutive failures count.
                    _failCount = 0;
                }
                catch
                {
                    // logging is not that important?
                    if (++_failCount > 20)
                    {
                        // The 21st consecutive failure disables the writer, and it stays off until
                        // Enabled is set again.
                        Enabled = false;
                    }
                }
            }
        }
    }
}
