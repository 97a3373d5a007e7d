/*
 * Splits a tokenized command line into the command name, the token being completed, positional
 * arguments and dash options. From these it works out which argument position is being completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.InstrumentTerminal.AutoComplete
{

    internal class AutoFillContext
    {
        public string CommandName { get; }
        public string CurrentItem { get; set; }
        public bool IsOption => CurrentItem?.StartsWith("-", StringComparison.OrdinalIgnoreCase)??false;
        public int CurrentIndex { get; }
        public IReadOnlyList<string> Arguments { get; }

        public IReadOnlyList<string> Options { get; }

        public AutoCompleteDirection BrowseDirection { get; }
        public AutoFillContext(string[] items, bool lastItemIsEmpty, AutoCompleteDirection direction)
        {
            CommandName = items[0].Trim();

            if (lastItemIsEmpty)
            {
                CurrentItem = "";
            }
            else
            {
                // A lone command name leaves CurrentItem empty.
                CurrentItem = items.Length > 1 ? items[items.Length - 1] : "";
            }
            // Anything starting with '-' counts as an option, so Arguments holds positional tokens
            // only.
            Arguments = items.Skip(1).Where(a=>!a.StartsWith("-")).ToList();
            Options = items.Skip(1).Where(a => a.StartsWith("-")).ToArray();
            if (IsOption)
            {
                // Options are not positional, so their index is always 0.
                CurrentIndex = 0;
            }
            else
            {
                // With lastItemIsEmpty the cursor is on a new argument, so the index equals the
                // count; otherwise the last argument is being edited, e.g. items 'CMD a b' give
                // index 1.
                CurrentIndex = lastItemIsEmpty? Arguments.Count: Arguments.Count - 1;
            }
            BrowseDirection = direction;
        }

    }
}
