/*
 * Declares the dialog operations callers rely on: windows hosting an IDialogViewModel, message
 * boxes that return a DialogResponse, save and open file pickers, exception display and folder
 * selection. Many operations come in pairs where one overload also takes an owner view model and
 * the other leaves it out. Instrument diagnostics for error reports are supplied from outside
 * through a factory delegate set on the service.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.DialogService
{
    /// <summary>
    /// Interface defining methods that should exist in all DialogServices.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public interface IDialogService
    {
        string DefaultExtensionForXmlOrJsonExport { get; set; }

        bool? ShowModalDialog(IDialogViewModel ownerDialogViewModel, IDialogViewModel contentViewModel);

        bool? ShowModalDialog(IDialogViewModel contentViewModel);

        /// <summary>
        /// Adds a ResizeMode, the WPF setting for whether the user can resize the window.
        /// </summary>
        bool? ShowModalDialog(IDialogViewModel contentViewModel, ResizeMode resizeMode);

        void ShowModelessDialog(IDialogViewModel contentViewModel);

        void ShowModelessDialogWithPerfectSize(IDialogViewModel contentViewModel);

        /// <summary>
        /// Button view models let callers offer answers such as Save or Export; the next overload
        /// takes a fixed DialogButton set instead.
        /// </summary>
        DialogResponse ShowMessageBox(string messageBoxText, DialogCommandButtonViewModel[] buttonViewModels, DialogImage icon);
        DialogResponse ShowMessageBox(IDialogViewModel ownerDialogViewModel, string messageBoxText, DialogButton button, DialogImage icon);

        DialogResponse ShowMessageBoxInfo(string message);         // Only subpart of ShowMessageBox methods provided as needed
        DialogResponse ShowMessageBoxWarning(string warningMessage);
        DialogResponse ShowMessageBoxError(string errorMessage);
        DialogResponse ShowMessageBoxYesNo(string questionMessage);

        DialogResponse ShowMessageBoxOkCancel(string message);

        void ShowException(System.Exception exception);           // Used in test, not to be removed in this refactoring!
        void ShowException(IDialogViewModel ownerDialogViewModel, System.Exception exception);   // Used in Bugreport

        /// <summary>
        /// fileName is passed by reference, so one variable can hold the suggested name going in
        /// and the chosen name coming back.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        bool? ShowSaveToFileDialog(IDialogViewModel ownerDialogViewModel, ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory);

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
        bool? ShowSaveToFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory = null);

        /// <summary>
        /// Also passes the filter index by reference and whether to ask before overwriting; unlike
        /// the overload above, initialDirectory has no default here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
        bool? ShowSaveToFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory, ref int selectedFilterIndex, bool overwritePrompt);

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        bool? ShowOpenFromFileDialog(IDialogViewModel ownerDialogViewModel, ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory);

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
        bool? ShowOpenFromFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory = null);

        /// <summary>
        /// The array overload lets more than one file name come back through the ref parameter.
        /// </summary>
        bool? ShowOpenFromFileDialog(ref string[] fileName, string fileFilter, string defaultExtension, string title, string initialDirectory = null);

        /// <summary>
        /// Sets how error reports collect the instrument diagnostics; the argument tells whether to
        /// say so when no instrument is connected.
        /// </summary>
        void SetInstrumentDiagnosticsCollectorFunc(System.Func<bool, ErrorReport.IInstrumentDiagnosticsCollector> createInstrumentDiagnosticsCollectorFunc);

        #region Select folder

        /// <summary>
        /// Same signature as IDialogFolderBrowser.ShowFolderBrowserDialog, so an implementation can
        /// forward to a folder browser.
        /// </summary>
        bool ShowFolderBrowserDialog(DialogFolderBrowserId id, out string selectedPath);

        #endregion
    }
}
