/*
 * Records the MDL commands added during a callback and builds a DEFINE CALLBACK-COMMANDS block
 * that replays them on the next run. Each AddMdl call first closes the idle gap since the last
 * StartDelayTimer call, writing it as a WAIT line once earlier commands exist. It then parses the
 * new text into a ReplayBlock that runs now and appends the same text, indented, to the shared
 * recording. GetRecordedMdlCommandBlock wraps that recording between the DEFINE header and END.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Plugins;

namespace Solrato.Platform20.Control.MethodRun.DynamicCommands
{
    internal class AddCommandBuilder
    {
        private const string Indent = "    ";

        private readonly ILogger _logger;

        private readonly IStopwatch _idleTimer;

        public int CallbackCommandId { get; }

        public string FullUniqueCallbackName { get; }

        public bool HasAddedCommands { get; private set; }
        /// <summary>
        /// Holds every recorded command and WAIT line, each trimmed and prefixed with Indent.
        /// </summary>
        private readonly StringBuilder _accumulatedMdl = new StringBuilder();

        public AddCommandBuilder(int callbackCommandId, string fullUniqueCallbackName, IStopwatch idleTimer)
        {
            _logger = LogManager.GetLogger<AddCommandBuilder>(this);
            
            CallbackCommandId = callbackCommandId;
            FullUniqueCallbackName = fullUniqueCallbackName;
            // A null timer is replaced by NullStopwatch, so later calls need no null checks.
            _idleTimer = idleTimer ?? new NullStopwatch();
            _idleTimer.Restart();
        }

        /// <summary>
        /// StringReader splits the text on line breaks, and each line is trimmed and re-indented.
        /// Empty input adds nothing, while a blank line becomes an indented empty line.
        /// </summary>
        private static void AddIndentedMdlCommands(StringBuilder useBuilder, string commandLines)
        {
            using (var reader = new StringReader(commandLines))
            {
                while (true)
                {
                    var line = reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }

                    useBuilder.Append(Indent);
                    useBuilder.AppendLine(line.Trim());
                }
            }
        }

        /// <summary>
        /// Records the MDL commands added from the callback, after a WAIT for the idle time since
        /// the previous ones finished, and parses them into a block that runs them now.
        /// </summary>
        public InstrumentCommands.ReplayBlock AddMdl(string mdlCommands, RunContext context)
        {
            AddRecordedTimeDelayCommand();
            var block = new InstrumentCommands.ReplayBlock(FullUniqueCallbackName, FormattableString.Invariant($"DEFINE CALLBACK-COMMANDS {FullUniqueCallbackName}"));
            using (var reader = new StringReader(mdlCommands))
            {
                var errors = new List<MdlErrorMessage>();
                // If parsing throws, the text below is never recorded and HasAddedCommands keeps
                // its value.
                block.Load(context.CurrentCommandBlock, new MethodParser(reader, ref errors), context);
            }
            AddIndentedMdlCommands(_accumulatedMdl, mdlCommands);
            HasAddedCommands = true;
            return block;
        }

        public void StartDelayTimer()
        {
            _idleTimer.Restart();
        }

        public void AddRecordedTimeDelayCommand()
        {
            // No WAIT is written before the first added commands, or for gaps under 50 ms. For
            // example, 1234 ms of idle time becomes "WAIT 1.23".
            if (HasAddedCommands && _idleTimer.ElapsedMilliseconds >= 50)
            {
                var intervalSeconds = _idleTimer.ElapsedMilliseconds / 1000.0;
                var waitCommand = FormattableString.Invariant($"WAIT {intervalSeconds:0.00}");
                AddIndentedMdlCommands(_accumulatedMdl, waitCommand);
            }

            // Reset followed by Stop leaves the elapsed time at zero until StartDelayTimer runs
            // again.
            _idleTimer.Reset();
            _idleTimer.Stop();
        }

        public string GetRecordedMdlCommandBlock()
        {
            if (!HasAddedCommands)
            {
                return "";
            }

            var resultBuilder = new StringBuilder();
            resultBuilder.AppendLine(FormattableString.Invariant($"DEFINE CALLBACK-COMMANDS {FullUniqueCallbackName}"));
            resultBuilder.AppendLine($"{Indent}! Commands added from CALLBACK, will be replayed next run.");
            // Trailing whitespace and line breaks are trimmed, so END follows the last command on
            // the next line.
            resultBuilder.AppendLine(_accumulatedMdl.ToString().TrimEnd("\n\r \t".ToCharArray()));
            resultBuilder.AppendLine("END");
            
            return resultBuilder.ToString();
        }
    }
}
