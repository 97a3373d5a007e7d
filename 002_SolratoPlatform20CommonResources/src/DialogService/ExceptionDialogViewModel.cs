using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Solrato.Platform20.Common.Clipboard;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.Properties;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.DialogService
{
    /// <summary>
    /// ViewModel for the <see cref="ExceptionDialog"/>.
    /// Contains commands for copying to clipboard, or invoking another dialog for submitting an error report.
    /// A dialog with diagnostics information can be displayed or not, based on constructor parameter.
    /// </summary>
    internal class ExceptionDialogViewModel : DialogViewModelBase
    {
        #region private fields

        private readonly ExceptionDialogModel _model;
        private readonly ErrorReportDialogLauncher _errorReportDialogLauncher;

        #endregion

        /// <summary>
        /// Ctor initializes a viewmodel from a given model. 
        /// <param name="model">The model for displaying in this dialog.</param>
        /// <param name="displayExceptionDetails">
        /// Determines if the dialog shows exception detail information. 
        /// In release mode, this should be false, because no system-related exception information should be shown to users.
        /// </param>
        /// <param name="errorReportDialogLauncher">Manager for invoking the error report dialog.</param>
        /// </summary>
        public ExceptionDialogViewModel(ExceptionDialogModel model, bool displayExceptionDetails, ErrorReportDialogLauncher errorReportDialogLauncher) :
            base(Properties.Resources.ExceptionDialogCaption)
        {
            // Only the launcher is checked; a null model is accepted here and would surface only
            // when a property below reads it.
            if (errorReportDialogLauncher == null) { throw new ArgumentNullException("errorReportDialogLauncher"); }

            // Fixed at construction; IsExceptionDetailsVisible has only a getter, so the dialog
            // cannot toggle details later.
            IsExceptionDetailsVisible = displayExceptionDetails;
            _model = model;
            _errorReportDialogLauncher = errorReportDialogLauncher;
            // Both commands are created once and always executable, since no can-execute check is
            // supplied.
            CopyExcpetionDetailsCommand = new DelegateCommand(CopyExcpetionDetails);
            ShowErrorReportDialogCommand = new DelegateCommand(ShowErrorReportDialog);
        }

        /// <summary>
        /// Gets the header to show in the view - the Exception header.
        /// </summary>
        public string ExceptionHeader
        {
            // These three getters forward to the model on every read, so they reflect the model's
            // current values rather than a snapshot.
            get { return _model.ExceptionHeader; }
        }

        /// <summary>
        /// Gets the message to show in the view - the Exception message.
        /// </summary>
        public string ExceptionMessage
        {
            get { return _model.ExceptionMessage; }
        }

        /// <summary>
        /// Gets the detailed information about the exception to show in the view.
        /// </summary>
        public string ExceptionDetails
        {
            get { return _model.ExceptionDetails; }
        }

        /// <summary>
        /// Gets whether the exception detail information should be visible or collapsed.
        /// </summary>
        /// <remarks>For certain XAML bindings, it would be better to implement this property as non-static.
        /// Suppressing CA1822 on this property should be safe.</remarks>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Used by XAML binding")]
        public bool IsExceptionDetailsVisible { get; }

        #region CopyExcpetionDetailsCommand - public command

        /// <summary>
        /// Gets the command object for copying exception details to clipboard.
        /// </summary>
        public ICommand CopyExcpetionDetailsCommand { get; }

        /// <summary>
        /// Sets the clipboard content to the ExceptionDetails string.
        /// </summary>
        private void CopyExcpetionDetails()
        {
            // Copies the details whether or not IsExceptionDetailsVisible is true, so hidden
            // details can still reach the clipboard.
            new SystemClipboard().PasteStringData(ExceptionDetails);
        }

        #endregion

        #region ShowErrorReportDialogCommand - public command

        /// <summary>
        /// Gets the command to show the error report dialog.
        /// </summary>
        public ICommand ShowErrorReportDialogCommand { get; }

        /// <summary>
        /// Method which calls the error report dialog.
        /// Transfers the current ExceptionDetails information.
        /// </summary>
        private void ShowErrorReportDialog()
        {
            // Passes this view model as the first argument, together with the same details text
            // the copy command uses.
            _errorReportDialogLauncher.ShowErrorReportDialog(this, ExceptionDetails);
        }
        
        #endregion
    }
}
