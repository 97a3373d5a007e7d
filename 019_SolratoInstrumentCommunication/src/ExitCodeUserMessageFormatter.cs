using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Solrato.InstrumentCommunication
{
	public class ExitCodeUserMessageFormatter
	{
		#region Properties
		public string Message { get; private set; }
		public bool Success { get; private set; }
		#endregion

		#region Constructors
		public ExitCodeUserMessageFormatter(IDecodedExitCode exitCode, string lookupFileName)
		{
            string lookupTable = "";
            // Read complete file
            if (File.Exists(lookupFileName))
            {
                lookupTable = File.ReadAllText(lookupFileName);
            }
            // Exit code lookup table
            string message;
			Success = TryGetMessage(exitCode, lookupTable, out message);
			// When no template fits, the message is the raw exit code text and Success is false.
			Message = Success ? message : exitCode.ExitCode.ToString();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// This method inserts values for $( things )
        /// $(ExitCode) - The hexadecimal exit code in the form 0xcccclpeee where 
        ///     cccc=command id, l=0, p=3, eee=error number
        /// $(Command) - this is a description of the command id
        /// $(Part) - this is the subpart of the command where the error occured
        /// $(Message) - this is a description of the error number
        /// </summary>
        /// <param name="exitCode">Exit code</param>
        /// <param name="template">Text containing variables</param>
        /// <returns></returns>
        internal static string InsertVariables(IDecodedExitCode exitCode, string template)
        {
            return _replaceVariableRegex.Replace(template,
                m =>
                {
                    // Variable names are matched case-insensitively. Unknown names, and empty
                    // command or part values, keep the $(...) text so that TryGetMessage rejects
                    // the template.
                    switch (m.Value.ToUpperInvariant())
                    {
                        case "$(EXITCODE)":
                            return exitCode.ExitCode.ToString();
                        case "$(COMMAND)":
                            if (!string.IsNullOrWhiteSpace(exitCode.CommandName))
                            {
                                return exitCode.CommandName;
                            }
                            break;
                        case "$(PART)":
                            if (!string.IsNullOrWhiteSpace(exitCode.PartDescription))
                            {
                                return exitCode.PartDescription;
                            }
                            break;
                        case "$(MESSAGE)":
                            var result = !string.IsNullOrWhiteSpace(exitCode.ErrorDescription) ? exitCode.ErrorDescription : m.Value;
                            // The decoder's placeholder text counts as no description, so the
                            // variable stays unresolved.
                            if (result.Equals(ExitCodeDecoder.DefaultErrorMessage, StringComparison.OrdinalIgnoreCase))
                            {
                                return m.Value;
                            }
                            return result;
                    }
                    return m.Value;
                }
            );
        }

        /// <summary>
        /// Lookup entries start on a line "command:library:error" where each field may be "*", and
        /// numbers may have leading zeros. The first entry whose variables all resolve wins, and
        /// later entries are tried after a failure.
        /// </summary>
        public static bool TryGetMessage(IDecodedExitCode exitCode, string lookupTable, out string message)
        {
            message = null;

            var code = exitCode.ExitCode;
            // The "start" group marks the first non-space character after the key, where the
            // template text begins.
            var startOfTemplateRegex = String.Format(CultureInfo.InvariantCulture, @"^(0*{0}|\*)\:(0*{1}|\*)\:(0*{2}|\*)\s+(?<start>\S?)", code.CommandId, code.LibraryId, code.ErrorCode);

            while (!String.IsNullOrWhiteSpace(lookupTable))
            {
                // Search for template
                var startMatch = Regex.Match(lookupTable, startOfTemplateRegex,
                    RegexOptions.Multiline | RegexOptions.CultureInvariant);
                if (!startMatch.Success)
                {
                    return false;
                }
                var startGroup = startMatch.Groups["start"];
                // Skip to start of template
                lookupTable = lookupTable.Substring(startGroup.Index);
                // Search for end of template
                var endMatch = _endOfTemplateRegex.Match(lookupTable);

                // Extract template
                string candidateMessage = endMatch.Success ?
                    lookupTable.Substring(0, endMatch.Index) : lookupTable;
                if (!endMatch.Success)
                {
                    // Only remove carriage returns for last line of template
                    candidateMessage = candidateMessage.TrimEnd("\r\n".ToCharArray());
                }

                // Insert variables like: $(Command)
                candidateMessage = InsertVariables(exitCode, candidateMessage);

                if (candidateMessage.IndexOf("$(", StringComparison.Ordinal) == -1)
                {
                    // Successful match
                    message = candidateMessage;
                    return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// The template ends before the blank space that precedes the next "n:n:n" key line.
        /// </summary>
        private static readonly Regex _endOfTemplateRegex = new Regex(@"\s*^(\d+|\*)\:(\d+|\*)\:(\d+|\*)", 
            RegexOptions.Multiline | RegexOptions.CultureInvariant);

        private static readonly Regex _replaceVariableRegex = new Regex(@"\$\(\w*\)", 
            RegexOptions.Multiline | RegexOptions.CultureInvariant);

    }
}
