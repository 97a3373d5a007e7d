/*
 * Decodes an ExitCode into readable names and descriptions by searching a plain-text exit-code
 * list with regular expressions built from the code's command, library and error numbers. The
 * constructor reads the whole file once and DecodeExitCode fills the properties from it; entries
 * that are not found leave the fallback values. ToString joins the code, names and error
 * description into one line.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Solrato.InstrumentCommunication
{
	public class ExitCodeDecoder : IDecodedExitCode
	{
        #region Constants
		private const string UnknownCommand = "<Unknown command>";

        // Do NOT change, this exact message is used for determining success or failure on exit codes
        internal const string DefaultErrorMessage = "<No error description found>";
        #endregion


		#region Properties
		public ExitCode ExitCode { get; private set; }

		public string CommandName { get; private set; }

		public string LibraryName { get; private set; }

		public string ErrorDescription { get; private set; }

		public string PartDescription { get; private set; }

		public string CommandDescription { get; private set; }
		#endregion

		#region Constructors
		/// <summary>
		/// A missing file gives an empty list, so nothing matches: CommandName stays "&lt;Unknown
		/// command&gt;", LibraryName stays empty and ErrorDescription falls back to
		/// DefaultErrorMessage.
		/// </summary>
		public ExitCodeDecoder(ExitCode exitCode, string exitCodeListFileName)
		{
			CommandName = UnknownCommand;
			LibraryName = "";
            
            string instrumentErrorCodeList = "";
            // Read complete file
            if (File.Exists(exitCodeListFileName))
            {
                instrumentErrorCodeList = File.ReadAllText(exitCodeListFileName);
            }
            // Decode the instrument return code
            DecodeExitCode(exitCode, instrumentErrorCodeList);
		}
		#endregion

		private void DecodeExitCode(ExitCode exitCode, string instrumentErrorCodeList)
		{
			ExitCode = exitCode;
			// When this check holds, the code is reported as "Successful" and the list is not
			// searched.
			if (exitCode.Equals(0, 0))
			{
				CommandName = "";
				ErrorDescription = "Successful";
				return;
			}

			// Extract descriptions
			// ** Command ** 

			var commandString = exitCode.CommandId.ToString(CultureInfo.InvariantCulture);
			var libraryString = exitCode.LibraryId.ToString(CultureInfo.InvariantCulture);
			var errorString = exitCode.ErrorCode.ToString(CultureInfo.InvariantCulture);

			// Matches a whole line such as "Command: Name 12" for command id 12, taking the second
			// word as CommandName.
			var commandRegex = new Regex(
				"^Command:\\s+(?<ModuleName>\\S+)\\s+" + commandString + "\\s*$",
				RegexOptions.IgnoreCase | RegexOptions.Multiline);

			var commandMatch = commandRegex.Match(instrumentErrorCodeList);
			if (commandMatch.Success)
			{
				CommandName = commandMatch.Groups["ModuleName"].Value;
			}

            // With library 0 the line must start with the command id, otherwise with a literal
            // "*"; leading zeros in the error number are allowed. For command 12, library 0, error
            // 5 this matches "12:0:005 Timeout", and for library 3 it matches "*:3:5 ..."; the
            // rest of that line becomes ErrorDescription.
            var errorIndexRegexStart = "^\\s*" + (libraryString == "0" ? commandString : "\\*") + "\\:" + libraryString
                + "\\:0*";

            // Read Error type
            var errorRegex = new Regex(
				errorIndexRegexStart + errorString + "\\s+(?<ErrorDesc>[^\\r\\n]*)",
                RegexOptions.Multiline);
			var errorMatch = errorRegex.Match(instrumentErrorCodeList);
            // For error 319 the fallback pattern is "0x0*13f", matched case-insensitively, so
            // "0x013F" is found.
            if (!errorMatch.Success)
            {
                // Search by hex value (C:2:0x013F)
                var hex = "0x0*" + exitCode.ErrorCode.ToString("x", CultureInfo.InvariantCulture);
                var errorRegexHex = new Regex(
                    errorIndexRegexStart + hex + "\\s+(?<ErrorDesc>[^\\r\\n]*)",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
                errorMatch = errorRegexHex.Match(instrumentErrorCodeList);
            }
			ErrorDescription = errorMatch.Success ? errorMatch.Groups["ErrorDesc"].Value : DefaultErrorMessage;

			// ** Library ** 

			var libraryRegex = new Regex(
				"^LibraryId:\\s+(LID_)?(?<LibraryName>\\S+)\\s+" + libraryString + "\\s*$",
                RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);

			// The optional "LID_" prefix is left out of LibraryName, so "LibraryId: LID_Core 3"
			// gives "Core".
			var libraryMatch = libraryRegex.Match(instrumentErrorCodeList);
			if (libraryMatch.Success)
			{
				LibraryName = libraryMatch.Groups["LibraryName"].Value;
			}

			// ** More information on error ** 

			var infoRegex = new Regex(
				"Command:\\s*\\S+\\s*" + commandString +
					"\\s*[\\r\\n]{1,2}(Part:\\s*(?<part>[^\\r\\n]+)[\\r\\n]{1,2})?(Description:\\s*(?<desc>[^\\r\\n]+))?",
				RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);

			// The Part and Description lines are optional and must directly follow the Command
			// line; when no Command line matches, PartDescription and CommandDescription stay
			// null.
			var infoRegexMatch = infoRegex.Match(instrumentErrorCodeList);
			if (infoRegexMatch.Success)
			{
				PartDescription = infoRegexMatch.Groups["part"].Value ?? String.Empty;
				CommandDescription = infoRegexMatch.Groups["desc"].Value ?? String.Empty;
			}
		}

		/// <summary>
		/// Produces "&lt;code&gt; - [command,library] description"; the brackets are left out when
		/// both names are blank, and a blank command with a library gives "[,library]".
		/// </summary>
		public override string ToString()
		{
			var sb = new StringBuilder(ExitCode.ToString());
			sb.Append(" - ");
			var names = new StringBuilder("[");
			if (!String.IsNullOrWhiteSpace(CommandName))
			{
				names.Append(CommandName);
			}
			if (!String.IsNullOrWhiteSpace(LibraryName))
			{
				names.Append(',');
				names.Append(LibraryName);
			}
			if (names.Length > 1)
			{	//is any of the above items added?
				sb.Append(names);
				sb.Append("] ");
			}
			sb.Append(ErrorDescription);
			return sb.ToString();
		}
	}
}
