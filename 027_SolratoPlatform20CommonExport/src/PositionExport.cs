/*
 * Gets an object's export text, lets the user choose a .txt path through the dialog service, and
 * writes the text there, showing any write error.
 */
using Solrato.Platform20.Common.DialogService;
using System;
using System.IO;
using System.Linq;

namespace Solrato.Platform20.Common.Export
{
    public static class PositionExport
    {
        /// <summary>
        /// Exports to text file.
        /// </summary>
        public static void ExportToTextFile(IDialogService dialogService, ITextExportable objectToExport)
        {
            // The text is built before the dialog opens, so even a cancelled export builds it.
            string exportText = objectToExport.BuildTextForExport();

            string defaultFileName = "Position export";
            defaultFileName= Path.GetInvalidFileNameChars().Aggregate(defaultFileName, (current, c) => current.Replace(c.ToString(System.Globalization.CultureInfo.InvariantCulture), ""));

            // The ref argument comes back holding the chosen path, which the write below uses.
            bool? hasSaved = dialogService.ShowSaveToFileDialog(ref defaultFileName,"Text file (*.txt) |*.txt",".txt","Export positions to text file", null);
            // A null or false result both skip writing.
            if (hasSaved == true)
            {

                try
                {
                    System.IO.File.WriteAllText(defaultFileName, exportText);
                }
                catch (Exception x)
                {
                    // Write errors go to a message box instead of reaching the caller.
                    dialogService.ShowMessageBoxError(x.Message);
                }
            }
        }
    }

    public interface ITextExportable
    {
        /// <summary>
        /// Builds the text for export.
        /// </summary>
        string BuildTextForExport();
    }
}
