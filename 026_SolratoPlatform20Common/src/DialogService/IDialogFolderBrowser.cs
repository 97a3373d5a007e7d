/*
 * Contract for a folder picker that shows a dialog per id and exposes a settable collection of
 * last paths.
 */
using System.Collections.Specialized;

namespace Solrato.Platform20.Common.DialogService
{
    public interface IDialogFolderBrowser
    {
        StringCollection LastPaths { get; set; }

        bool ShowFolderBrowserDialog(DialogFolderBrowserId id, out string selectedPath);
    }
}
