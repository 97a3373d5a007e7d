/*
 * Wraps a plain instrument command line as a request. Start inserts a link id option into the line
 * and sends it over the connection, and Kill asks the connection to stop that link. Any exit code
 * finishes the request, uploaded data is refused, and an end of transfer is reported as an error.
 */
using System;
using System.Globalization;
using System.Text;

namespace Solrato.InstrumentCommunication.Requests
{
    internal class CommandRequest : IRequest
    {
        public CommandRequest(string commandLine)
        {
            CommandLine = commandLine;
        }

        public string CommandLine { get; }

        /// <summary>
        /// Example: "RUN a b" with linkId 26 finds the first space at offset 3, keeps "RUN",
        /// appends " -r1a." and then " a b", giving "RUN -r1a. a b"; a line with no space such as
        /// "STATUS" becomes "STATUS -r1a.".
        /// </summary>
        public static string PrepareCommandLine(string commandLine, int linkId)
        {
            // Add link id reference (in hex) to command line.
            int posArg = commandLine.IndexOf(" -r", StringComparison.OrdinalIgnoreCase);
            // The match ignores case and hits any argument that starts with -r, so " -R5." or "
            // -rx" also leave the line unchanged.
            if (-1 != posArg)
            {
                // the user already added the link id. so leave it alone
                return commandLine;
            }
            var offset = commandLine.IndexOf(' ');
            var newCommandLine = -1 != offset
                ? new StringBuilder(commandLine.Substring(0, offset))
                : new StringBuilder(commandLine);
            newCommandLine.AppendFormat(CultureInfo.InvariantCulture, " -r{0:x}.", linkId);
            if (-1 != offset)
            {
                newCommandLine.Append(commandLine.Substring(offset));
            }

            return newCommandLine.ToString();
        }

        public void Start(Internal.IConnection useConnection, int linkId)
        {
            var commandLine = PrepareCommandLine(CommandLine, linkId);
            useConnection.StartCommand(commandLine, (ushort) linkId);
        }

        public void Kill(Internal.IConnection useConnection, int linkId)
        {
            if (useConnection != null)
            {
                // Ask to kill this command.
                useConnection.Kill((ushort) linkId);
            }
        }

        public bool HandleExitCode(ExitCode exitCode)
        {
            // Returning true means the exit code alone completes a plain command, while the upload
            // and download requests return false here.
            return true;
        }

        public bool HandleUpload(ArraySegment<byte> data)
        {
            return false;
        }

        public ExitCode HandleEndOfTransfer()
        {
            return new ExitCode(InstrumentCommunicationExitCodes.BadEndOfTransfer);
        }

        public void Dispose()
        {
        }
    }
}
