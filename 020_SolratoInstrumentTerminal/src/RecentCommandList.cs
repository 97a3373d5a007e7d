/*
 * Keeps a newest-first list of distinct commands, capped at a maximum, plus a cursor for stepping
 * through it like a shell history. TryGetPreviousCommand moves toward older entries and
 * TryGetNextCommand back toward newer ones. Adding a command puts it at the front and resets the
 * cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Solrato.InstrumentTerminal
{
    class RecentCommandList
    {
        private readonly int _maxRecentCommands;
        private readonly List<string> _recentCommands = new List<string>();
        private int _recentIndex = -1;

        public RecentCommandList(int maxRecentCommands)
        {
            _maxRecentCommands = maxRecentCommands;
        }

        public void InitializeRecentCommandList(string commandList)
        {
            // Lines are added in order, so the last line ends up newest; blank lines are dropped.
            string[] lines = commandList.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                AddCommand(line);
            } 
        }

        public string AllRecentCommands()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string command in _recentCommands)
            {
                sb.AppendLine(command);
            }
            return sb.ToString();
        }

        public void AddCommand(string command)
        {
            if (string.IsNullOrWhiteSpace(command))
                return;
            command = command.Trim(); // remove empty space around entry
            // Matching happens after trimming and is case-sensitive, so " ls" and "ls" merge but
            // "LS" is kept separately.
            int i = _recentCommands.IndexOf(command); // remove any previous commands with the same name
            if (i != -1)
            {
                _recentCommands.RemoveAt(i);
            }
            _recentCommands.Insert(0, command);
            _recentIndex = -1;
            // Removes from the end, dropping the oldest entries; with a maximum of 0 the list
            // stays empty.
            while (_recentCommands.Count > _maxRecentCommands)
            {
                _recentCommands.RemoveAt(_maxRecentCommands);
            }
        }

        public bool TryGetPreviousCommand(out string command)
        {
            if (_recentCommands.Count == 0)
            {
                command = null;
                return false;
            }
            // The first call after construction or an add returns the newest entry, and later
            // calls step older and stop at the oldest; with 3 entries the index goes 0, 1, 2, 2.
            if (_recentIndex == -1)
            {
                _recentIndex = 0;
            }
            else
            {
                _recentIndex++;
            }
            if (_recentIndex >= _recentCommands.Count)
            {
                _recentIndex = _recentCommands.Count - 1;
            }
            command = _recentCommands[_recentIndex];
            return true;
        }

        public bool TryGetNextCommand(out string command)
        {
            // Nothing newer exists when browsing has not started or the cursor is on the newest
            // entry. The cursor then stays put, so a following Previous call moves from index 0 to
            // 1 rather than restarting at 0.
            if (_recentIndex <= 0)
            {
                command = null;
                return false;
            }
            _recentIndex--;
            command = _recentCommands[_recentIndex];
            return true;
        }
    }
}
