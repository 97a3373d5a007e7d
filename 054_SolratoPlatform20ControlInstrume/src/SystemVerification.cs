/*
 * Checks whether an instrument is acceptable by running an init command on it and examining the
 * output. VerifySystem first gets the command output through an InstrumentRun, then parses it into
 * InstrumentProperties, checks the type against the allowed list and turns any reported startup
 * exit codes into a single combined error. Problems are added to the caller's error bag rather
 * than thrown, and the boolean result says whether the instrument passed. ThreadSafeStringBuilder
 * wraps a StringBuilder and takes a lock on it in each method.
 */
namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using Solrato.InstrumentCommunication;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.MultiSystem;

    internal class SystemVerification
    {
        /// <summary>
        /// Returns false without examining any output when the command step fails;
        /// instrumentProperties then stays empty.
        /// </summary>
        public static bool VerifySystem(InstrumentAddress address, ConcurrentBag<IInitializationError> initializationErrors, out InstrumentProperties instrumentProperties, SystemVerificationConfiguration verificationConfiguration)
        {
            instrumentProperties = new InstrumentProperties();

            if (!GetInstrumentVerificationData(address, ref initializationErrors, out string instrumentOutput))
            {
                return false;
            }

            return VerifyInstrumentVerificationData(verificationConfiguration.TreatStartupErrorsAsWarnings, initializationErrors, instrumentOutput, out instrumentProperties, verificationConfiguration);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static bool GetInstrumentVerificationData(InstrumentAddress address, ref ConcurrentBag<IInitializationError> initializationErrors, out string instrumentOutput)
        {
            bool status = true;
            ExitCode commandExitCode = new ExitCode();
            try
            {
                using (var instrumentRun = new InstrumentRun(address))
                {
                    // Runs "sequence -q init.seq" with a 35000 timeout. A failed run adds an error
                    // and fails only when the exit code is neither aborted nor offline. In those
                    // two cases status stays true, and verification continues with whatever output
                    // was returned.
                    if (!instrumentRun.TryRunCommand("sequence -q init.seq", 35000, out commandExitCode, out instrumentOutput))
                    {
                        if (!commandExitCode.IsAborted && !commandExitCode.IsOffline)
                        {
                            var error = InitializationErrorFactory.CreateFromExitCodeForInstrument(commandExitCode, instrumentRun.ConnectionData.InstrumentType);

                            initializationErrors.Add(error);
                            status = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                status = false;
                // Emptied so that the out parameter is assigned on the exception path as well.
                instrumentOutput = "";
                initializationErrors.Add(new InitializationError(ex));
            }
            return status;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ELPHOexpress")]
        private static bool VerifyInstrumentVerificationData(bool treatStartupErrosAsWarnings, ConcurrentBag<IInitializationError> initializationErrors, string instrumentOutput, out InstrumentProperties instrumentProperties, SystemVerificationConfiguration verificationConfiguration)
        {
            bool status = true;
            instrumentProperties = new InstrumentProperties();
            try
            {
                instrumentProperties.ParseInstrumentInitiationOutput(instrumentOutput);
                // The type is compared ignoring case, so a reported "abc" passes when "ABC" is
                // allowed. A mismatch fails verification but parsing continues, so startup codes
                // are still reported.
                if (!verificationConfiguration.AllowedInstrumentTypes.Contains(instrumentProperties.InstrumentType, StringComparer.OrdinalIgnoreCase))
                {
                    status = false;
                    initializationErrors.Add(new InitializationError(string.Format(CultureInfo.CurrentCulture, Properties.Resources.WrongInstrumentType, string.Join(", ", verificationConfiguration.AllowedInstrumentTypes), instrumentProperties.InstrumentType), InitializationErrorSeverity.Error));
                }
                // Any startup exit code fails verification, even when the resulting error is only
                // a warning.
                if (!string.IsNullOrEmpty(instrumentProperties.StartupExitCodes))
                {
                    status = false;
                    var errors = new StringBuilder();

                    // Codes are split on commas with empty entries removed, so "12,,34" yields
                    // "12" and "34".
                    foreach (var exitCodeAsText in instrumentProperties.StartupExitCodes.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (string.IsNullOrEmpty(exitCodeAsText))
                        {
                            continue;
                        }
                        string startupExitCodeDescription = "Description not found";
                        // A code that does not parse keeps the "Description not found" text.
                        if (ExitCode.TryParse(exitCodeAsText, out ExitCode exitCode))
                        {
                            startupExitCodeDescription = new InstrumentActivityError(exitCode).ErrorDescription;
                        }

                        if (exitCode.Equals(Definitions.TrayJamExitCode)) //if startup exit code failure is tray jam, mute it since there is already a message from tray handler checker
                        {
                            continue;
                        }
                        errors.Append(string.Format(CultureInfo.InvariantCulture, "{0}: ", exitCodeAsText) + startupExitCodeDescription + Environment.NewLine);
                    }

                    // All code lines go into one error, whose severity follows the warnings flag.
                    // A list made only of tray jam codes still adds this error, with an empty list
                    // text.
                    initializationErrors.Add(new InitializationError(string.Format(CultureInfo.CurrentCulture, Properties.Resources.StartupExitCodes, errors), treatStartupErrosAsWarnings ? InitializationErrorSeverity.Warning : InitializationErrorSeverity.Error));
                }
            }
            catch (Exception ex)
            {
                status = false;
                initializationErrors.Add(new InitializationError(ex));
            }
            return status;
        }
    }

    /// <summary>
    /// Each method locks the inner builder, so concurrent appends, clears and ToString calls run
    /// one at a time.
    /// </summary>
    public class ThreadSafeStringBuilder
    {
        private readonly StringBuilder _builder = new StringBuilder();

        public void Append(string text)
        {
            lock(_builder)
            {
                _builder.Append(text);
            }
        }

        public void AppendLine(string line)
        {
            lock (_builder)
            {
                _builder.AppendLine(line);
            }
        }

        public void Clear()
        {

            lock (_builder)
            {
                _builder.Clear();
            }
        }

        public override string ToString()
        {
            lock (_builder)
            {
                return _builder.ToString();
            }
        }
    }


}
