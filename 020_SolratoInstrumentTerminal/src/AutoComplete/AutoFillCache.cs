/*
 * Runs instrument commands through an IInstrumentRun with a 5000 timeout and splits each answer
 * into its non-empty lines. Only the most recent command and its raw answer are remembered, so
 * repeating that command returns the stored lines without a new call. ExtractKey and
 * RunAndExtractKeys cut each line at its first '=' to turn key=value lines into key names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class AutoFillCache
    {
        private readonly IInstrumentRun _runner;
        private string _lastCommand;
        private string _lastResponse;
        public AutoFillCache(IInstrumentRun runner)
        {
            _runner = runner;
        }

        public IEnumerable<string> Run(string command, bool ignoreErrors=false, bool ignoreCache=false)
        {
            command = command.Trim();
            // A cache hit needs a stored command equal to this one ignoring case, no ignoreCache
            // flag and a non-blank stored answer; e.g. 'cmds x' after 'CMDS X' is served from the
            // cache.
            if (!string.IsNullOrWhiteSpace(_lastCommand) && _lastCommand.Equals(command, StringComparison.OrdinalIgnoreCase) && !ignoreCache && !string.IsNullOrWhiteSpace(_lastResponse))
            {
                return _lastResponse.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (!_runner.TryRunCommand(command, 5000, out var exitCode, out var answer))
            {
                // A failed run with a positive error code returns one line made of '#' and the
                // exit code text, and leaves the cache as it was.
                if (exitCode.ErrorCode > 0 && !ignoreErrors)
                {
                    return new[] {"#" + exitCode.ToString()};
                }
            }
            _lastCommand = command;
            _lastResponse = answer;
            var res = answer.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries); 

            return res;
        }

        public static string ExtractKey(string keyValue)
        {
            // For example 'Temp=42' gives 'Temp', and a line without '=' is returned whole.
            var pos = keyValue.IndexOf("=", StringComparison.Ordinal);
            if (pos < 0)
            {
                return keyValue;
            }
            return keyValue.Substring(0, pos);
        }
        public IEnumerable<string> RunAndExtractKeys(string command)
        {
            return Run(command).Select(ExtractKey);
        }
    }
}
