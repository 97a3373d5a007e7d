/*
 * Base for a named trace category that fans each message out to a list of log writers. The list is
 * created on first add, kept free of duplicates, and set back to null when emptied. All list
 * changes and writes lock on the item itself, so a write never sees a half-changed list. IsEnabled
 * is checked before formatting and again before writing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Solrato.InstrumentCommunication.Internal;
using System.Globalization;

namespace Solrato.InstrumentCommunication.Trace
{
    internal abstract class MyTraceItem
    {
        private List<LogWriterBase> _writers;

        public TraceSource Tracer;

        public MyTraceItem(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Passed to each writer; null lets the writer fall back to its own or the global format.
        /// </summary>
        public LogFormat Format { get; set; }

        public bool IsEnabled { get; set; }

        public string Name { get; }

        public void AddWriter(LogWriterBase writer)
        {
            lock (this)
            {
                if (null == _writers)
                {
                    _writers = new List<LogWriterBase>();
                }

                if (!_writers.Contains(writer))
                {
                    _writers.Add(writer);
                }
            }
        }

        /// <summary>
        /// The lock is taken here and again inside AddWriter; re-entry on the same thread is
        /// allowed.
        /// </summary>
        public void AddWriters(IEnumerable<LogWriterBase> writers)
        {
            lock (this)
            {
                foreach (var w in writers)
                {
                    AddWriter(w);
                }
            }
        }

        public void RemoveWriterType(Type typeToRemove)
        {
            lock (this)
            {
                if (_writers == null)
                {
                    return;
                }

                // Walking backwards keeps RemoveAt from shifting entries not yet visited; only
                // exact type matches are removed, not subclasses.
                for (int i = _writers.Count - 1; i >= 0; i--)
                {
                    if (_writers[i].GetType() == typeToRemove)
                    {
                        _writers.RemoveAt(i);
                    }
                }

                if (_writers.Count == 0)
                {
                    // A null list is the single form of "no writers" that CommitWriteLine checks.
                    _writers = null;
                }
            }
        }

        public void ClearWriters()
        {
            lock (this)
            {
                if (null != _writers)
                {
                    _writers.Clear();
                    _writers = null;
                }
            }
        }

        protected void CommitWriteLine(int id, string message)
        {
            if (!IsEnabled)
            {
                return;
            }

            lock (this)
            {
                if (_writers == null)
                {
                    return;
                }

                // Writers run while the lock is held, so a slow writer delays other threads
                // writing to this item.
                foreach (var w in _writers)
                {
                    w.WriteLine(Format, Name, id, message);
                }
            }
        }

        protected void CommitWriteLine(int id, string message, Exception exception)
        {
            if (!IsEnabled)
            {
                return;
            }

            // Exception.ToString adds the type, message and stack trace, giving "message -
            // details".
            CommitWriteLine(id, string.Format(CultureInfo.InvariantCulture, "{0} - {1}", message, exception.ToString()));
        }
    }
}
