/*
 * Completes command names by asking the instrument for a 'CMDS -d0' listing through its own
 * AutoFillCache. The resulting names go to a new AutoFillListHandler on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class CommandNameAutoFill : IAutoFill
    {
        private AutoFillCache _runCache;
        public CommandNameAutoFill(IInstrumentRun runner)
        {
            _runCache = new AutoFillCache(runner);
        }

        private IEnumerable<string> Run(string line)
        {
            line = line.Trim();
            // The typed prefix gets '*' appended, the first answer line is dropped, and lines
            // starting with a space are filtered out.
            return _runCache.Run("CMDS -d0 " + line + "*").Skip(1).Where(s=>!s.StartsWith(" "));
        }
        public AssistText AutoFill(string requiredPrefix, string fullLine, AutoCompleteDirection direction)
        {
            var handler = new AutoFillListHandler(Run(requiredPrefix).ToArray());
            return handler.AutoFill(requiredPrefix, fullLine, direction);
        }

        public bool CommandExists(string commandName)
        {
            // True when any answer line after the first does not start with a space.
            return _runCache.Run("CMDS -d0 " + commandName).Skip(1).Any( s=>!s.StartsWith(" "));
        }
    }
}
