/*
 * An IDialogService that never shows any UI. Every message box returns the fixed DialogResponse,
 * every bool? dialog returns the fixed BooleanAnswer, and the exception, modeless and setup
 * methods do nothing. Three shared instances pair true with Yes, false with No and null with
 * Cancel. The ref parameters for file names and filter index are never assigned, so callers get
 * back what they passed in.
 */
using System;
using Solrato.Platform20.Common.ErrorReport;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.DialogService;

/// <summary>
/// Dialog service that just returns a constant value.
/// </summary>
public sealed class ConstantDialogService : IDialogService
{   
    /// <summary>
    /// The instance is shared, so DefaultExtensionForXmlOrJsonExport set through it is seen by
    /// every user of YesDialogService.
    /// </summary>
    public static ConstantDialogService YesDialogService { get; } = new ConstantDialogService(true, DialogResponse.Yes);

    public static ConstantDialogService NoDialogService { get; } = new ConstantDialogService(false, DialogResponse.No);

    /// <summary>
    /// A null answer makes the modal and file dialogs return null and makes the folder browser
    /// return false.
    /// </summary>
    public static ConstantDialogService CancelDialogService { get; } = new ConstantDialogService(null, DialogResponse.Cancel);

    public string DefaultExtensionForXmlOrJsonExport { get; set; }

    /// <summary>
    /// The two answers are independent, so a pairing like true with Cancel is allowed.
    /// </summary>
    public ConstantDialogService(bool? booleanAnswer, DialogResponse dialogResponse)
    {
        BooleanAnswer = booleanAnswer;
        DialogResponse = dialogResponse;
    }
        
    private bool? BooleanAnswer { get; }

    private DialogResponse DialogResponse { get; }

    /// <summary>
    /// The exception is discarded, and the caller continues as if it had been shown.
    /// </summary>
    public void ShowException(Exception exception)
    {
        // do nothing
    }

    public void ShowException(Exception exception, ILogfileGetter logfileGetter)
    {
        // do nothing
    }
    
    public void ShowException(Exception exception, ILogfileGetter logfileGetter, bool alwaysDisplayExceptionDetails)
    {
        // do nothing
    }

    /// <summary>
    /// The factory is neither stored nor invoked.
    /// </summary>
    public void SetInstrumentDiagnosticsCollectorFunc(System.Func<bool, IInstrumentDiagnosticsCollector> createInstrumentDiagnosticsCollectorFunc)
    {
        // do nothing
    }

    public void ShowException(IDialogViewModel ownerDialogViewModel, Exception exception)
    {
        // do nothing
    }

    public bool ShowFolderBrowserDialog(DialogFolderBrowserId id, out string selectedPath)
    {
        selectedPath = null;
        // Both null and false give false. The path is null even when the result is true, so a
        // caller treating true as success gets no folder.
        return BooleanAnswer.HasValue && BooleanAnswer.Value;
    }

    public DialogResponse ShowMessageBox(string messageBoxText, DialogCommandButtonViewModel[] buttonViewModels, DialogImage icon)
    {
        // The buttons and icon are ignored, so the returned response may match none of the
        // supplied buttons.
        return DialogResponse;
    }

    public DialogResponse ShowMessageBox(IDialogViewModel ownerDialogViewModel, string messageBoxText, DialogButton button, DialogImage icon)
    {
        return DialogResponse;
    }

    public DialogResponse ShowMessageBoxError(string errorMessage)
    {
        return DialogResponse;
    }

    public DialogResponse ShowMessageBoxInfo(string message)
    {
        return DialogResponse;
    }
    public DialogResponse ShowMessageBoxOkCancel(string message)
    {
        return DialogResponse;
    }

    public DialogResponse ShowMessageBoxOkCancelWithOkAsDefault(string message)
    {
        return DialogResponse;
    }

    public DialogResponse ShowMessageBoxWarning(string warningMessage)
    {
        return DialogResponse;
    }

    public DialogResponse ShowMessageBoxYesNo(string questionMessage)
    {
        return DialogResponse;
    }

    public bool? ShowModalDialog(IDialogViewModel ownerDialogViewModel, IDialogViewModel contentViewModel)
    {
        // Neither view model is touched, so no dialog lifecycle runs on the content.
        return BooleanAnswer;
    }

    public bool? ShowModalDialog(IDialogViewModel contentViewModel)
    {
        return BooleanAnswer;
    }

    public bool? ShowModalDialog(IDialogViewModel contentViewModel, System.Windows.ResizeMode resizeMode)
    {
        // resizeMode is ignored.
        return BooleanAnswer;
    }

    public void ShowModelessDialog(IDialogViewModel contentViewModel)
    {
        // do nothing
    }

    public void ShowModelessDialogWithPerfectSize(IDialogViewModel contentViewModel)
    {
        // if something really should happen here, then use the real dialog service instead!
    }

    public bool? ShowOpenFromFileDialog(IDialogViewModel ownerDialogViewModel, ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
    {
        // fileName is left as passed, so a true answer accepts the caller's initial name.
        return BooleanAnswer;
    }

    public bool? ShowOpenFromFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
    {
        return BooleanAnswer;
    }
	
    public bool? ShowOpenFromFileDialog(ref string[] fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
    {
        // The array is left as passed, even when the answer is true.
        return BooleanAnswer;
    }

    public bool? ShowSaveToFileDialog(IDialogViewModel ownerDialogViewModel, ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
    {
        return BooleanAnswer;
    }

    public bool? ShowSaveToFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
    {
        return BooleanAnswer;
    }

    public bool? ShowSaveToFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory, ref int selectedFilterIndex, bool overwritePrompt)
    {
        // selectedFilterIndex is left as passed, and overwritePrompt has no effect.
        return BooleanAnswer;
    }
}
