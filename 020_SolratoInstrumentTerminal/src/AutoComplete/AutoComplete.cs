/*
 * Completes a partly typed terminal command line. A line still holding only the command word goes
 * to command-name completion. Once an argument has begun, the command name picks a registered
 * argument completer. That completer's alternatives for the current word pass through the shared
 * AutoFillCache into AutoFillListHandler together with the browse direction. The selected length
 * from the end is the tail highlighted by an earlier suggestion, so the typed text is the line
 * minus that tail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.InstrumentCommunication;

namespace Solrato.InstrumentTerminal.AutoComplete
{
    class AutoComplete
    {
        private readonly IInstrumentRun _runner;
        /// <summary>
        /// Built on the same runner and passed to every argument completer, so all of them issue
        /// their commands through this one object.
        /// </summary>
        private readonly AutoFillCache _runCache;

        private CommandNameAutoFill _commandAssistance;
        private DirectoryAliasAutoFill _directoryAliasAssistance;
        /// <summary>
        /// Matched case-insensitively, so "cp" and "CP" hit the same entry; aliases such as Copy
        /// and cp share one completer instance.
        /// </summary>
        private Dictionary<string, IAutoFillArgument> _commandSpecificAssistance = new Dictionary<string, IAutoFillArgument>(StringComparer.OrdinalIgnoreCase);

        public AutoComplete(IInstrumentRun runner)
        {
            _runner = runner;
            _runCache = new AutoFillCache(runner);
            _commandAssistance = new CommandNameAutoFill(runner);
            _directoryAliasAssistance = new DirectoryAliasAutoFill(runner);

            _commandSpecificAssistance["STATUS"] = new CommandArgumentAutoFill(new StatusArgument(), true);
            _commandSpecificAssistance["UsageLog"] = new CommandArgumentAutoFill(new UsageLogArgument(), true);
            _commandSpecificAssistance["Test"] = new CommandArgumentAutoFill(new TestCommandArgument(), false);
            var fileArgumentSupport = new CommandArgumentAutoFill(new FileArgument(_directoryAliasAssistance), false);
            _commandSpecificAssistance["List"] = fileArgumentSupport;
            _commandSpecificAssistance["cat"] = fileArgumentSupport;
            _commandSpecificAssistance["Sequence"] = fileArgumentSupport;
            _commandSpecificAssistance["AppendFile"] = fileArgumentSupport;
            _commandSpecificAssistance["Attr"] = fileArgumentSupport;
            _commandSpecificAssistance["Copy"] = fileArgumentSupport;
            _commandSpecificAssistance["cp"] = fileArgumentSupport;
            _commandSpecificAssistance["Del"] = fileArgumentSupport;
            _commandSpecificAssistance["rm"] = fileArgumentSupport;
            _commandSpecificAssistance["Rename"] = fileArgumentSupport;
            _commandSpecificAssistance["mv"] = fileArgumentSupport;
            _commandSpecificAssistance["UnicodeFile"] = fileArgumentSupport;
            var directoryArgumentSupport = new CommandArgumentAutoFill(new DirectoryArgument(_directoryAliasAssistance), false);
            _commandSpecificAssistance["Dir"] = directoryArgumentSupport;
            _commandSpecificAssistance["ls"] = directoryArgumentSupport;
            _commandSpecificAssistance["Cd"] = directoryArgumentSupport;
            _commandSpecificAssistance["Rd"] = directoryArgumentSupport;
            _commandSpecificAssistance["rmdir"] = directoryArgumentSupport;
            _commandSpecificAssistance["DelDir"] = directoryArgumentSupport;
            var processInformation = new CommandArgumentAutoFill(new RunningProcessesArgument(), false);
            _commandSpecificAssistance["procs"] = processInformation;
            _commandSpecificAssistance["kill"] = processInformation;
            // These commands take an array of completers; the second completer of each inspects
            // Arguments[0] or CurrentIndex to decide what, if anything, to list.
            _commandSpecificAssistance["Config"] = new CommandArgumentAutoFill(new IAutoFillArgument[] { new ConfigFirstArgumentArgument(), new ConfigKeyArgument() }, true);
            _commandSpecificAssistance["ServerManager"] = new CommandArgumentAutoFill(new IAutoFillArgument[] { new GenericAlternativesArgument("AddAlias,Delete,ListServers,ListRequests,Requests"), new ServerManagerSecondArgument() }, false);
            _commandSpecificAssistance["BelvitraCom"] = new CommandArgumentAutoFill(new IAutoFillArgument[] { new GenericAlternativesArgument("Write,Read,WriteRead,List,DebugReset,MaxReset,LogReset,Sim"), new BelvitraComDescriptorArgument() }, false);
        }

        /// <summary>
        /// Tokens are either a double-quoted run, quotes kept, or a run of non-whitespace: cp "My
        /// File" x gives cp, "My File" and x. An unclosed quote falls back to whitespace splitting,
        /// so "My File gives "My and File. An empty line gives an empty array.
        /// </summary>
        public static string[] ParseArguments(string commandLine)
        {
            var arguments = new List<string>();
            var regex = new System.Text.RegularExpressions.Regex("(\\\"[^\\\"]*\\\"+)|(\\S+)", System.Text.RegularExpressions.RegexOptions.Singleline);

            for (var match = regex.Match(commandLine); match.Success; match = match.NextMatch())
            {
                arguments.Add(match.Value);
            }

            return arguments.ToArray();
        }

        public AssistText FindTypeAheadAssistance(string line, int selectedLengthFromEnd, AutoCompleteDirection direction)
        {
            // Typed text without the highlighted tail: line "dir abc" with 2 selected gives "dir
            // a". A selection longer than the line clamps the length to zero.
            int prefixLength = line.Length - selectedLengthFromEnd;
            string lineForAssist = line.Substring(0, prefixLength < 0 ? 0 : prefixLength);

            var wholeLine = line;
            string[] arguments = ParseArguments(line);
            bool aheadOfLastArgument = line.EndsWith(" ");
            // Argument completion starts only once the command is followed by a space or a second
            // token; a bare command word goes to command-name completion below.
            if ((arguments.Length > 1 || (arguments.Length == 1 && aheadOfLastArgument)))
            {
                if (!_commandAssistance.CommandExists(arguments[0]))
                    return new AssistText(line);
                // Process X arg => (X, arg, len("arg"))
                string currentItem = line.Substring(prefixLength < 0 ? line.Length : prefixLength);
                AutoFillContext context = new AutoFillContext(arguments, aheadOfLastArgument, direction);
                // If the highlighted tail reaches back past the current word, e.g. "cp ab" with 4
                // selected covering "p ab", the line and selection come back unchanged.
                if (context.CurrentItem.Length < currentItem.Length)
                    return new AssistText(line, selectedLengthFromEnd);
                return FindCommandSpecificAssistance(line, selectedLengthFromEnd, context);
            }
            return _commandAssistance.AutoFill(lineForAssist, wholeLine, direction);
        }

        /// <summary>
        /// Rebuilds the line as the trimmed text before the current word, one space, any
        /// two-character switch and the chosen alternative. For current word "/cabc" with 1
        /// selected, the switch length is 2, the prefix length is 2, the typed text is "ab" and the
        /// full item is "abc".
        /// </summary>
        private AssistText CreateAssistText(string line, int selectedLengthFromEnd, AutoFillContext context, IAutoFillArgument assister)
        {
            string currentItem = context.CurrentItem;
            string command = line.Substring(0, line.Length - currentItem.Length);
            string assistCommand = currentItem;
            int optionLength = context.IsOption ? Math.Min(2, currentItem.Length) : 0;            // Skip "current option" = "/c".
            int prefixLength = currentItem.Length - optionLength - selectedLengthFromEnd;
            // A negative length, when the selection covers part of the switch, leaves the whole
            // current word, switch included, as the prefix.
            if (prefixLength >= 0)
                assistCommand = currentItem.Substring(optionLength, prefixLength);
            var textsel = AutoFillArgument(assister, context, assistCommand, currentItem.Substring(optionLength));
            string whatToAppend = " ";
            if (context.IsOption)
                whatToAppend += currentItem.Substring(0, optionLength);
            return new AssistText(command.Trim() + whatToAppend + textsel.Text, textsel.SelectionLength);
        }

        private AssistText FindCommandSpecificAssistance(string line, int selectedLengthFromEnd, AutoFillContext context)
        {
            if (_commandSpecificAssistance.TryGetValue(context.CommandName, out var assister))
            {
                return CreateAssistText(line, selectedLengthFromEnd, context, assister);
            }

            // A command with no registered completer and nothing after it gets " -?" appended;
            // otherwise the line stays as it is.
            if (context.Arguments.Count == 0)
                return new AssistText(line.Trim() + " -?");

            // None found.
            return new AssistText(line);
        }

        private AssistText AutoFillArgument(IAutoFillArgument assister, AutoFillContext context, string requiredPrefix, string currentItem)
        {
            var autoFill = new AutoFillListHandler(assister.GetAlternatives(context, requiredPrefix, _runCache).ToList());
            return autoFill.AutoFill(requiredPrefix, currentItem, context.BrowseDirection);
        }

        /// <summary>
        /// Completes the last token as a file path whatever the command is, skipping the
        /// known-command check; an empty line comes back unchanged.
        /// </summary>
        public AssistText FindFileAssistance(string line, int selectedLengthFromEnd, AutoCompleteDirection direction)
        {
            string[] arguments = ParseArguments(line);
            if (arguments.Length == 0)
                return new AssistText(line);
            bool aheadOfLastArgument = line.EndsWith(" ");
            var context = new AutoFillContext(arguments, aheadOfLastArgument, direction);
            var assister = new FileArgument(_directoryAliasAssistance);
            return CreateAssistText(line, selectedLengthFromEnd, context, assister);
        }
    }
}
