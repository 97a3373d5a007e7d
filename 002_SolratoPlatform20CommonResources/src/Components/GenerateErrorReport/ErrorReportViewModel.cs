using System;
using System.Runtime.CompilerServices;
using System.Text;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Properties;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.ErrorReport;
using System.Linq.Expressions;

namespace Solrato.Platform20.Common.Resources.Components.GenerateErrorReport;

/// <summary>
/// View model for handling generation of System report including instrument diagnostics.
/// </summary>
public class ErrorReportViewModel : DialogViewModelBase
{
    private readonly ErrorReporter _errorReporter;
    private readonly IDialogService _dialogService;

    /// <summary>
    /// Hardware and Logs.
    /// </summary>
    private IInstrumentDiagnosticsCollector _instrumentDiagnosticsCollector;

    private readonly string _applicationName;
    private readonly string _version;
    private readonly ILogger _logger;
    private string _errorDescription;
    private bool _progressBarRunning;
    private bool _progressTextVisibility;
    private bool _saveButtonAvailable;

    /// <summary>
    /// Gets SaveButton.
    /// </summary>
    private DialogCommandButtonViewModel SaveButton { get; set; }

    /// <summary>
    /// Gets CancelButton.
    /// </summary>
    private DialogCommandButtonViewModel CancelButton { get; set; }

    /// <summary>
    /// Gets SaveCommand.
    /// </summary>
    public DelegateCommand SaveCommand { get; private set; }

    /// <summary>
    /// Gets CancelCommand.
    /// </summary>
    public DelegateCommand CancelCommand { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorReportViewModel"/> class.
    /// </summary>
    /// <param name="dialogService">
    /// The IDialogService.
    /// </param>
    /// <param name="instrumentDiagnostics">
    /// The IInstrumentDiagnosticsCollector.
    /// </param>
    /// <param name="defaultErrorText">
    /// The DefaultErrorText.
    /// </param>
    /// <param name="logFileGetter"></param>
    public ErrorReportViewModel(IDialogService dialogService, IInstrumentDiagnosticsCollector instrumentDiagnostics, string defaultErrorText, ILogfileGetter logFileGetter)
        : this(dialogService, string.Empty, instrumentDiagnostics, defaultErrorText, logFileGetter)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorReportViewModel"/> class.
    /// </summary>
    /// <param name="dialogService">
    /// The IDialogService.
    /// </param>
    /// <param name="instrumentDiagnostics">
    /// The IInstrumentDiagnosticsCollector.
    /// </param>
    /// <param name="defaultErrorText">
    /// The DefaultErrorText.
    /// </param>
    public ErrorReportViewModel(IDialogService dialogService, IInstrumentDiagnosticsCollector instrumentDiagnostics, string defaultErrorText)
        : this(dialogService, string.Empty, instrumentDiagnostics, defaultErrorText, new LogfileGetter(true, null))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ErrorReportViewModel"/> class.
    /// </summary>
    /// <param name="dialogService">
    /// The IDialogService.
    /// </param>
    /// <param name="exceptionDetails"></param>
    /// <param name="instrumentDiagnosticsCollector">
    /// The InstrumentDiagnosticsCollector.
    /// </param>
    /// <param name="defaultErrorText">
    /// The DefaultErrorText.
    /// </param>
    /// <param name="logfileGetter"></param>
    public ErrorReportViewModel(IDialogService dialogService, string exceptionDetails, IInstrumentDiagnosticsCollector instrumentDiagnosticsCollector, string defaultErrorText, ILogfileGetter logfileGetter)
        : base(Properties.Resources.SystemReportName)
    {
        _dialogService = dialogService;

        _instrumentDiagnosticsCollector = instrumentDiagnosticsCollector;
        _applicationName = ApplicationInfo.CurrentApplication.Info.ProductName;
        _version = ApplicationInfo.CurrentApplication.Info.Version.ToString();
        _logger = LogManager.Instance.GetLogger(GetType());

        // Save is only enabled after log collection completes, through CheckSaveReport.
        SaveCommand = new(SaveReport, CheckSaveReport);
        CancelCommand = new(OnRequestClosed, CheckCloseWindow);

        // Replaces any buttons the base class added, so the dialog shows only Save and Cancel, in
        // that order.
        CommandButtonViewModels.Clear();
        SaveButton = new("_Save report", SaveCommand, true, true);
        CancelButton = new("_Cancel", CancelCommand, true, false);
        CommandButtonViewModels.Add(SaveButton);
        CommandButtonViewModels.Add(CancelButton);

        // The progress indicator runs and Save stays disabled until the reporter calls
        // LogCollectionCompleted.
        ProgressBarRunning = true;
        _progressTextVisibility = true;
        _saveButtonAvailable = false;
        // Refreshes command state so the bound Save button shows as disabled from the start.
        SaveCommand.RaiseCanExecuteChanged();

        // The reporter is created after the progress flags are set, so that a completion callback
        // raised during construction is not overwritten by them.
        _errorReporter = new(false, null, logfileGetter.GetLogFiles(), [], instrumentDiagnosticsCollector,
                                 LogCollectionCompleted);

        ErrorDescription = defaultErrorText;
        ExceptionDetails = exceptionDetails;
    }

    /// <summary>
    /// LogCollectionCompleted event handler for <see cref="ErrorReporter.OnLogCollectionCompleted"/>
    /// </summary>
    public void LogCollectionCompleted()
    {
        ProgressBarRunning = false;
        ProgressTextVisibility = false;
        // Set through the field because there is no property; SaveCommand is then refreshed so the
        // button updates.
        _saveButtonAvailable = true;
        SaveCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Gets or sets ErrorDescription.
    /// </summary>
    public string ErrorDescription
    {
        get => _errorDescription;
        set
        {
            _errorDescription = value;
            RaisePropertyChanged(() => ErrorDescription);
        }
    }

    /// <summary>
    /// Gets ExceptionDetails.
    /// </summary>
    private string ExceptionDetails { get; }

    /// <summary>
    /// Gets or sets a value indicating whether ProgressBarRunning.
    /// </summary>
    public bool ProgressBarRunning
    {
        get => _progressBarRunning;
        set
        {
            _progressBarRunning = value;
            RaisePropertyChanged(() => ProgressBarRunning);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether ProgressTextVisibility.
    /// </summary>
    public bool ProgressTextVisibility
    {
        get => _progressTextVisibility;
        set
        {
            _progressTextVisibility = value;
            RaisePropertyChanged(() => ProgressTextVisibility);
        }
    }

    /// <summary>
    /// Save zip file with system report.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void Save()
    {
        // The suggested name uses local time to the minute, for example "System report (20240305
        // 0907).zip", so two saves in the same minute suggest the same name.
        DateTime dateTimeNow = DateTime.Now;
        string reportFileName = FormattableString.Invariant($"System report ({dateTimeNow.Year}{dateTimeNow.Month:D2}{dateTimeNow.Day:D2} {dateTimeNow.Hour:D2}{dateTimeNow.Minute:D2}).zip");
        try
        {
            // The dialog can change reportFileName through the ref parameter; null or false means
            // the user cancelled, and nothing is written.
            bool? success = _dialogService.ShowSaveToFileDialog(ref reportFileName, "Compressed archive|*.zip", "zip", "Save error report", null);
            if (success != null && success.Value)
            {
                BusyMouseCursor.Show();
                StringBuilder errorText = new();
                errorText.AppendLine(FormattableString.Invariant($"{_applicationName}, version {_version}"));
                errorText.AppendLine();
                errorText.AppendLine("Error description by user");
                errorText.AppendLine("----------------------------");
                // An empty or null description is written as "<empty>" so the section is never
                // blank.
                errorText.AppendLine(string.IsNullOrEmpty(ErrorDescription) ? "<empty>" : ErrorDescription);
                // The exception section is added only when exception details were given; the
                // constructors without them pass an empty string.
                if (!string.IsNullOrEmpty(ExceptionDetails))
                {
                    errorText.AppendLine();
                    errorText.AppendLine();
                    errorText.AppendLine("Exception");
                    errorText.AppendLine("----------------------------");
                    errorText.AppendLine(ExceptionDetails);
                }

                _errorReporter.SaveError(reportFileName, errorText.ToString());
                // The dialog closes only after a successful save; if the save throws, it stays
                // open and shows the error message.
                OnRequestClosed();
            }
        }
        catch (Exception exception)
        {
            _logger.Error($"{nameof(ErrorReportViewModel)}.{nameof(Save)}: Failed to save error report to zip file.");
            ExceptionManager.Instance.LogException(exception);
            _dialogService.ShowMessageBox(this, "Failed to save error report to zip file.", DialogButton.Ok, DialogImage.Error);
        }
    }

    /// <summary>
    /// Saves the report.
    /// </summary>
    public void SaveReport()
    {
        Save();
    }

    /// <summary>
    /// Check if a report can be exported.
    /// </summary>
    /// <returns>
    /// The True when the report can be export otherwise False.
    /// </returns>
    public bool CheckSaveReport()
    {
        return _saveButtonAvailable;
    }

    /// <summary>
    /// Check if a window can be closed.
    /// </summary>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    public bool CheckCloseWindow()
    {
        return true;
    }

    /// <summary>
    /// Closing the dialog also cancels any diagnostics collection still running and clears its
    /// data.
    /// </summary>
    protected override void OnRequestClosed()
    {
        base.OnRequestClosed();
        _instrumentDiagnosticsCollector?.CancelCollectionAndClear();
    }

    /// <summary>
    /// Custom dispose method that cancel and clear instrument diagnostic collector before dispose
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
        // Runs before the base dispose and clears the reference, so a later OnRequestClosed skips
        // the collector.
        _instrumentDiagnosticsCollector?.CancelCollectionAndClear();
        _instrumentDiagnosticsCollector = null;
        base.Dispose(disposing);
    }
}
