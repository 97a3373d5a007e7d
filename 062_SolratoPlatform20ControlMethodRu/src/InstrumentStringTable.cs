namespace Solrato.Platform20.Control.MethodRun
{
    using System;
    using System.Collections.Generic;
    using Solrato.Platform20.Control.MethodRun.Exceptions;

    /// <summary>
    /// Provides a UI string table. In UI you can have fixed strings and strings with strings, e.g. "Temp: {0}". 
    /// Each added string is given an ID, by which it can later be retrieved.
    /// </summary>
    public class InstrumentStringTable
    {
        /// <summary>
        /// The string list.
        /// </summary>
        private readonly List<string> _list = new List<string>();

        /// <summary>
        /// The Add command.
        /// </summary>
        /// <param name="text">Text to be added.</param>
        /// <returns>The new id.</returns>
        public int AddString(string text)
        {
            lock (this)
            {
                // IDs are the list positions, given out in insertion order from 0. They stay valid
                // only until Clear is called.
                var newID = _list.Count;
                _list.Add(text);
                return newID;
            }
        }

        /// <summary>
        /// Gets the string with specified id.
        /// </summary>
        /// <param name="id">The text identifier.</param>
        /// <returns>The text, aborts if ID is not valid.</returns>
        public string GetString(int id)
        {
            lock (this)
            {
                // Any ID handed out before the last Clear, or any negative ID, fails here instead
                // of returning the wrong text.
                if ((id < 0) || (id >= _list.Count))
                {
                    throw new MethodRunException(
                        MethodRunExitCode.InvalidInstrumentStringTableId,
                        FormattableString.Invariant($"Invalid string table index: {id} max id is: {_list.Count - 1}"));
                }

                return _list[id];
            }
        }

        /// <summary>
        /// The Clear method is called upon re-start.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                _list.Clear();
            }
        }
    }
}
