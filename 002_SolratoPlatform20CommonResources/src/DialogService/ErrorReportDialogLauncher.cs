/*
 * Opens the error report dialog from an exception dialog, using the dialog service, diagnostics
 * factory and log file getter it was built with.
 */
namespace Solrato.Platform20.Common.Resources.DialogService
{
    using System;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.ErrorReport;
    using Solrato.Platform20.Common.Resources.Components.GenerateErrorReport;

    public class ErrorReportDialogLauncher
    {
        private readonly IDialogService _dialogService;
        private readonly Func<bool, IInstrumentDiagnosticsCollector> _createInstrumentDiagnosticsCollectorFunc;
        private readonly ILogfileGetter _logFileGetter;

        public ErrorReportDialogLauncher(IDialogService dialogService, Func<bool, IInstrumentDiagnosticsCollector> createInstrumentDiagnosticsCollectorFunc, ILogfileGetter logFileGetter)
        {
            _dialogService = dialogService;
            _createInstrumentDiagnosticsCollectorFunc = createInstrumentDiagnosticsCollectorFunc;
            _logFileGetter = logFileGetter;
        }

        /// <summary>
        /// The diagnostics collector is created only when a report is requested, with false as the
        /// factory argument, and is null when no factory was set. The report dialog is modal and
        /// owned by the window showing ownerDialogViewModel.
        /// </summary>
        public void ShowErrorReportDialog(IDialogViewModel ownerDialogViewModel, string exceptionDetails)
        {
            var instrumentDiagnosticsCollector = _createInstrumentDiagnosticsCollectorFunc?.Invoke(false);
            _dialogService.ShowModalDialog(ownerDialogViewModel, new ErrorReportViewModel(_dialogService, exceptionDetails, instrumentDiagnosticsCollector, string.Empty, _logFileGetter));
        }
    }
}
