/*
 * Turns text command lines into request objects. CreateRequestsFromMultipleCommandLines splits the
 * input into lines and passes each to CreateRequestFromCommandLine, which picks an upload,
 * download-file, download-text or plain command request from a case-insensitive prefix. The file
 * commands are tokenised with ExtractNextArgument, which takes arguments off the front of a ref
 * string, so each call shortens the remaining line. Download sources are looked up on the PC in
 * several folders, while upload targets are created or truncated. Bad syntax raises
 * InstrumentCommunicationException with a matching exit code.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Solrato.InstrumentCommunication.Requests
{
    internal static class RequestFactory
    {
        #region parse upload/download file command line

        /// <summary>
        ///     Extracts the next command-line argument. Handles quoted and unquoted strings.
        ///     Also give info whether argument was quoted.
        ///     E.g. if called with commandLine="c:\file1.txt arg2 arg3" then it will return "c:\file1.txt"
        ///     and remove "c:\file1.txt " from the commandLine field.
        ///     Calling it again will return &quot;arg2&quot; etc.
        /// </summary>
        internal static string ExtractNextArgument(ref string commandLine, out bool wasQuoted)
        {
            // Trimming here drops the whitespace left behind by the previous call, so runs of
            // spaces or tabs between arguments are skipped.
            commandLine = commandLine.Trim();
            wasQuoted = false;

            if (string.IsNullOrEmpty(commandLine))
            {
                return "";
            }

            int quote;
            // Should we use a quoted argument?
            if (commandLine.StartsWith("\""))
            {
                // A quoted argument ends at the next quote, with no escaping. For example, "\"a
                // b\" c" returns "a b" and leaves " c"; a pair of empty quotes returns an empty
                // argument.
                wasQuoted = true;

                // remove first quote
                commandLine = commandLine.Substring(1);

                // find matching quote
                quote = commandLine.IndexOf('"');
                if (-1 == quote)
                {
                    // The exception carries the text that follows the opening quote.
                    throw new InstrumentCommunicationException(
                        InstrumentCommunicationExitCodes.MissingMatchingQuoteInUploadDownloadFileCommand,
                        commandLine);
                }
                string argument = commandLine.Substring(0, quote);

                // update command-line argument list, lose matching quote
                commandLine = commandLine.Substring(quote + 1);

                return argument;
            }

            // Find next WS.
            char[] tabSpace = " \t".ToCharArray();
            // Only space and tab separate unquoted arguments, and a quote inside one is kept, so
            // "a\"b c" returns "a\"b".
            quote = commandLine.IndexOfAny(tabSpace);
            if (-1 == quote)
            {
                // no more? just return and empty the command-line
                string lastArgument = commandLine;
                commandLine = "";

                return lastArgument;
            }

            // Grab argument, remove any white-space before again
            string extractedArgument = commandLine.Substring(0, quote);
            // Only the single separator is removed; any extra whitespace goes on the next call's
            // Trim.
            commandLine = commandLine.Substring(quote + 1);
            return extractedArgument;
        }

        /// <summary>
        /// Syntax: UploadFile &lt;instrument file&gt; &lt;pc file&gt; [-t|-b]. Options may appear
        /// anywhere, ignore case, and the last one wins. Example: UploadFile data.txt "C:\out
        /// dir\data.txt" -t gives instrument file data.txt, PC file C:\out dir\data.txt, text mode.
        /// </summary>
        internal static UploadFileRequest CreateUploadFileReuestFromCommandLine(string commandLine)
        {
            string commandLineLogText = commandLine;
            bool isQuoted;
            // The first argument is the command name itself and is discarded.
            ExtractNextArgument(ref commandLine, out isQuoted);

            var isTextFile = false;
            var argumentCount = 0;
            var instrumentFile = "";
            var pcSourceFile = "";
            while (commandLine.Length > 0)
            {
                var arg = ExtractNextArgument(ref commandLine, out isQuoted);
                // A quoted argument starting with a dash counts as a file name, so a name
                // beginning with "-" can be given in quotes.
                if (arg.StartsWith("-") && !isQuoted)
                {
                    switch (arg.ToLower())
                    {
                        case "-t":
                            isTextFile = true;

                            break;

                        case "-b":
                            isTextFile = false;

                            break;

                        default:
                            throw new InstrumentCommunicationException(
                                InstrumentCommunicationExitCodes.InvalidUploadFileCommandOption, arg);
                    }
                    continue;
                }

                switch (++argumentCount)
                {
                    case 1: // instrument file name
                        instrumentFile = arg;

                        break;

                    case 2: // server file name to store file data in;
                        pcSourceFile = arg;

                        break;

                    default: // too many args
                        throw new InstrumentCommunicationException(
                            InstrumentCommunicationExitCodes.TooManyUploadFileCommandArguments, commandLineLogText);
                }
            }

            // Exactly two positional arguments are required; with fewer, no file is created.
            if (2 != argumentCount)
            {
                throw new InstrumentCommunicationException(
                    InstrumentCommunicationExitCodes.MissingUploadFileCommandArgument, commandLineLogText);
            }

            // FileMode.Create creates or truncates the PC file before any data arrives, and
            // FileShare.Read lets other readers open it meanwhile. Passing true hands the writer
            // to the request, which closes it at end of transfer or on Dispose.
            return new UploadFileRequest(instrumentFile, pcSourceFile, isTextFile,
                                         new
                                             BinaryWriter(new
                                                          FileStream(pcSourceFile, FileMode.Create,
                                                                     FileAccess.Write,
                                                                     FileShare.Read)), true);
        }

        #endregion

        #region parse any request command line

        /// <summary>
        /// Search order: the path as given, then next to the executing assembly, then next to the
        /// calling assembly, then in the current directory. Path.Combine returns a rooted pcFile
        /// unchanged, and "?? \"\"" covers a null directory name. If none exists,
        /// DownloadFileNotFound is thrown.
        /// </summary>
        internal static string ResolvePcFileArgument(string pcFile)
        {
            // If the file can be found as given, just use it!
            if (File.Exists(pcFile))
            {
                return pcFile;
            }

            // Check near the executing assembly.
            var filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "", pcFile);
            if (File.Exists(filePath))
            {
                return filePath;
            }

            // Check near the calling assembly.
            filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location) ?? "", pcFile);
            if (File.Exists(filePath))
            {
                return filePath;
            }

            // Check in the current directory.
            filePath = Path.Combine(Environment.CurrentDirectory, pcFile);
            if (File.Exists(filePath))
            {
                return filePath;
            }

            // Not found
            throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.DownloadFileNotFound);
        }

        /// <summary>
        /// Syntax: DownloadFile &lt;pc file&gt; &lt;instrument file&gt; [-t|-b], with the file
        /// order reversed from UploadFile. Example: DownloadFile "C:\cfg.txt" cfg.txt -t.
        /// </summary>
        internal static DownloadFileRequest CreateDownloadFileRequestFromCommandLine(string commandLine)
        {
            string commandLineLogText = commandLine;
            bool isQuoted;
            ExtractNextArgument(ref commandLine, out isQuoted);

            var isTextFile = false;
            var argumentCount = 0;
            var instrumentFile = "";
            var pcFile = "";
            while (commandLine.Length > 0)
            {
                var arg = ExtractNextArgument(ref commandLine, out isQuoted);
                if (arg.StartsWith("-") && !isQuoted)
                {
                    switch (arg.ToLower())
                    {
                        case "-t":
                            isTextFile = true;

                            break;

                        case "-b":
                            isTextFile = false;

                            break;

                        default:
                            throw new InstrumentCommunicationException(
                                InstrumentCommunicationExitCodes.InvalidDownloadFileCommandOption, arg);
                    }
                    continue;
                }

                switch (++argumentCount)
                {
                    case 1: // server file name to get data from;
                        // The PC file is resolved at once, so a missing file throws before the
                        // remaining arguments are checked.
                        pcFile = ResolvePcFileArgument(arg);

                        break;

                    case 2: // instrument file name
                        instrumentFile = arg;

                        break;

                    default: // too many args
                        throw new InstrumentCommunicationException(
                            InstrumentCommunicationExitCodes.TooManyDownloadFileCommandArguments, commandLineLogText);
                }
            }

            if (2 != argumentCount)
            {
                throw new InstrumentCommunicationException(
                    InstrumentCommunicationExitCodes.MissingDownloadFileCommandArgument, commandLineLogText);
            }

            // The FileStream passes to the request, whose CloseDownloadReader closes it.
            return new DownloadFileRequest(new FileStream(pcFile, FileMode.Open, FileAccess.Read,
                                                          FileShare.Read), pcFile, instrumentFile, isTextFile);
        }

        /// <summary>
        /// Syntax: DownloadText &lt;instrument file&gt; &lt;text&gt;. The rest of the line is taken
        /// verbatim, not tokenised, and its outer quotes are stripped only when it both starts and
        /// ends with one. Example: DownloadText note.txt "hello world" sends hello world to
        /// note.txt.
        /// </summary>
        internal static DownloadFileRequest CreateDownloadTextRequestFromCommandLine(string commandLine)
        {
            bool isQuoted;
            ExtractNextArgument(ref commandLine, out isQuoted);
            var downloadToFileName = ExtractNextArgument(ref commandLine, out isQuoted);
            var theLine = commandLine.TrimStart(null);

            // Is the text contained in quotes?
            if (theLine.StartsWith("\"") && theLine.TrimEnd(null).EndsWith("\""))
            {
                theLine = theLine.Substring(1, theLine.Length - 2);
            }

            var cmdLine = string.Format(CultureInfo.InvariantCulture,
                                        "{0} \"{1}\" <text>", DownloadFileRequest.DownloadTextCommandName,
                                        downloadToFileName);

            // CommandLine is replaced so traces show the DownloadText form, not the DownloadFile
            // form the constructor builds.
            return new DownloadFileRequest(
                new MemoryStream(Encoding.Unicode.GetBytes(theLine)),
                "<text>", downloadToFileName, true) {CommandLine = cmdLine};
        }

        internal static IRequest CreateRequestFromCommandLine(string commandLine)
        {
            commandLine = commandLine.Trim().ReplaceAmbigousCharacters(true);

            // Routing looks only at the start of the line and ignores case, so "uploadfile a b"
            // goes to the upload parser.
            if (commandLine.StartsWith(UploadFileRequest.UploadFileCommandName, true, CultureInfo.InvariantCulture))
            {
                return CreateUploadFileReuestFromCommandLine(commandLine);
            }
            if (commandLine.StartsWith(DownloadFileRequest.DownloadFileCommandName, true, CultureInfo.InvariantCulture))
            {
                return CreateDownloadFileRequestFromCommandLine(commandLine);
            }

            if (commandLine.StartsWith(DownloadFileRequest.DownloadTextCommandName, true, CultureInfo.InvariantCulture))
            {
                return CreateDownloadTextRequestFromCommandLine(commandLine);
            }

            // Any other line is sent unchanged as a plain instrument command.
            return new CommandRequest(commandLine);
        }

        internal static IList<IRequest> CreateRequestsFromMultipleCommandLines(string commandLines)
        {
            if (commandLines == null)
            {
                throw new ArgumentNullException(nameof(commandLines));
            }

            var requests = new List<IRequest>();
            // If the input contains a NUL, NUL is the only separator; otherwise CR and LF both
            // split, and the empty entry between a CR and an LF is dropped, so "a\r\nb" gives "a"
            // and "b".
            var separator = (commandLines.IndexOf('\0') == -1) ? new[] {'\r', '\n'} : new[] {'\0'};
            var commandLinesArray = commandLines.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            foreach (string commandLine in commandLinesArray)
            {
                if (string.IsNullOrWhiteSpace(commandLine))
                {
                    continue;
                }

                // A parse exception on any line escapes the loop, so the caller gets no partial
                // list.
                requests.Add(CreateRequestFromCommandLine(commandLine));
            }

            // An input with no usable lines still yields one NullRequest, so the list is never
            // empty.
            if (requests.Count == 0)
            {
                requests.Add(new NullRequest());
            }

            return requests;
        }

        #endregion
    }
}
