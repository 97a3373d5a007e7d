/*
 * Turns an import error code into the message shown to the user. GetText puts a fixed headline on
 * the first line and reads the second line from the static Messages table. Codes that are not in
 * the table show their enum name instead.
 */
using System.Collections.Generic;

using Solrato.Platform20.Common.Import;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    internal static class BlrFileImportErrorTexts
    {
        /// <summary>
        /// The result always begins with the headline and a newline, so callers get the same
        /// two-line layout for every code.
        /// </summary>
        public static string GetText(BlrFileImportError message)
        {
            string text;
            // Codes with no entry fall back to the enum name, so a new code still shows something,
            // e.g. "The import cannot be performed.\nChipInformationMissing" if that entry were removed.
            return "The import cannot be performed.\n" +
                   (Messages.TryGetValue(message, out text) ? text : message.ToString());
        }

        /// <summary>
        /// Maps each error code to the sentence shown under the headline. ShareViolation and
        /// LockViolation map to the same sentence, so the user sees no difference between those two
        /// locking cases.
        /// </summary>
        private static readonly Dictionary<BlrFileImportError, string> Messages =
            new Dictionary<BlrFileImportError, string>
                {
                    {BlrFileImportError.FileNotFound, "The file cannot be found."},
                    {BlrFileImportError.UnrecognizedFormat, "The file is not a Solrato result file."},
                    {BlrFileImportError.ChipInformationMissing, "The file does not contain any chip information."},
                    {BlrFileImportError.IncompatibleInstrument, "The file was created by a Solrato instrument that is not supported."},
					{BlrFileImportError.NoSensorgrams, "The file does not contain any sensorgrams."},
                    {BlrFileImportError.PathNotFound, "The specified path does not exist."},
                    {BlrFileImportError.AccessDenied, "The file cannot be accessed. Check access rights and connections."},
                    {BlrFileImportError.ShareViolation, "The file is exclusively locked by another software."},
					{BlrFileImportError.LockViolation, "The file is exclusively locked by another software."},
                };
    }
}
