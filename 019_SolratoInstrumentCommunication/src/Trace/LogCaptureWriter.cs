/*
 * Keeps the most recent trace lines in memory, dropping the oldest once MaxLines is reached. It
 * returns them joined by a separator, optionally clearing them, and all access locks on the writer
 * itself.
 */
using System.Collections.Generic;

namespace Solrato.InstrumentCommunication.Trace
{
    /// <summary>
    ///     Keeps log in memory, capped length.
    /// </summary>
    public class LogCaptureWriter : LogWriterBase
    {
        private readonly List<string> _list = new List<string>();

        public LogCaptureWriter(int maxLines)
        {
            MaxLines = maxLines;
        }

        public int MaxLines { get; set; }

        protected override void WriteLine(string message)
        {
            lock (this)
            {
                // make a line of room, if needed
                if (_list.Count >= MaxLines)
                {
                    // Only one line is dropped per write, so lowering MaxLines from 10 to 5 keeps
                    // the list at 10 lines.
                    _list.RemoveAt(0);
                }

                _list.Add(message);
            }
        }

        public void Clear()
        {
            lock (this)
            {
                _list.Clear();
            }
        }

        public string GetCapturedLogData(bool clear, string separator = "\r\n")
        {
            lock (this)
            {
                // Joining and clearing under one lock means no line written in between is lost.
                var joined = string.Join(separator, _list);
                if (clear)
                {
                    _list.Clear();
                }

                return joined;
            }
        }
    }
}
