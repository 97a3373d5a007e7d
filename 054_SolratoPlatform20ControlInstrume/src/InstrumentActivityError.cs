/*
 * Wraps an instrument exit code as an activity error, taking the command name, library name and
 * user-facing description from an InstrumentExitCodeDecoder when it is built, and assembling a
 * readable message on demand. The ExitCode constructor wraps the code and chains to the
 * InstrumentExitCode constructor. The manager-error constructor builds an exit code through
 * RunTimeError, chains the same way, then extends the decoded description. IsError and ErrorCode
 * are read from the stored exit code each time they are accessed.
 */
using Solrato.InstrumentCommunication;
using System;
using System.Globalization;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.ErrorHandling;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public class InstrumentActivityError : IInstrumentActivityError
    {

        private InstrumentExitCode InstrumentExitCode { get; set; }

        internal InstrumentActivityError(ExitCode exitCode)
            : this(new InstrumentExitCode(exitCode))
        {
        }

        internal InstrumentActivityError(InstrumentExitCode instrumentExitCode)
        {
            InstrumentExitCode = instrumentExitCode;
            var decoder = new InstrumentExitCodeDecoder(instrumentExitCode);

            CommandName = decoder.CommandName;
            ErrorDescription = decoder.UserErrorMessage;
            LibraryName = decoder.LibraryName;
        }
        internal InstrumentActivityError(InstrumentManagerExitCode errorCode, string message)
            :this(RunTimeError.CreateExitCode(errorCode))
        {
            // Runs after the chained constructor has filled the decoded description. For example,
            // description "Timeout" and message "port closed" give "Timeout - (port closed)".
            ErrorDescription = string.Format(CultureInfo.InvariantCulture, "{0} - ({1})", ErrorDescription, message);
        }

        #region IInstrumentActivityError Members

        public bool IsError
        {
            get
            {
                return InstrumentExitCode.IsError;
            }
        }

        public string ErrorCode
        {
            get
            {
                return InstrumentExitCode.ToString();
            }
        }

        public string LibraryName
        {
            get;
            private set;
        }

        public string CommandName
        {
            get;
            private set;
        }

        public string ErrorDescription
        {
            get;
            private set;
        }

        /// <summary>
        /// A non-empty description is returned as it is, so the assembled form is used only when
        /// the description is null or empty.
        /// </summary>
        public string CreateErrorMessage()
        {
            if (!String.IsNullOrEmpty(ErrorDescription))
            {
                return ErrorDescription;
            }

            var errorMessage = "";
            var libraryName = "";

            if (!string.IsNullOrEmpty(ErrorCode))
            {
                errorMessage = "Error: " + ErrorCode + " - ";
            }

            if (!string.IsNullOrEmpty(LibraryName))
            {
                libraryName = "," + LibraryName;
            }

            if (!string.IsNullOrEmpty(CommandName))
            {
                errorMessage += string.Format(CultureInfo.InvariantCulture,"[{0}{1}] ", CommandName, libraryName);
            }

            if (!String.IsNullOrEmpty(ErrorDescription))
            {
                return errorMessage + ErrorDescription;
            }
            // Without a description, code "E12", command "Run" and library "Lib" give "Error: E12
            // - [Run,Lib] have occured". With no command name, only the "Error: E12 - " prefix
            // comes before the closing words.
            return errorMessage + "have occured";
        }

        #endregion

    }
}
