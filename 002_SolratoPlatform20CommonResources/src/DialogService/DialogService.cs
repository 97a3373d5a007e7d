/*
 * Shows WPF windows for view models and wraps the Win32 file dialogs, exported through MEF as the
 * IDialogService. A modal call picks an owner window, wraps the view model in a DialogView, caps
 * the dialog's size to the owner's screen, and blocks in ShowDialog. The owner is either the top
 * of a stack of open modal windows or the window showing a given view model. Message boxes and
 * exception dialogs are built as view models and sent down the same modal path, and their answer
 * is read back from the view model afterwards. Zoom and icon settings are copied onto each dialog
 * when it is created.
 */
namespace Solrato.Platform20.Common.Resources.DialogService
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Media;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.ErrorReport;
    using Solrato.Platform20.Common.Resources.Components.GenerateErrorReport;
    using Solrato.Platform20.Common.ViewModels;
    using Microsoft;

    #endregion

    [Export(typeof(IDialogService))]
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Icon passed to ApplicationIcon and applied to each DialogView created afterwards; while
        /// it is null, the dialog's Icon is left unset.
        /// </summary>
        private ImageSource _icon;

        /// <summary>
        /// Constructor used by MEF composition; it creates a DialogFolderBrowser and leaves
        /// DefaultExtensionForXmlOrJsonExport null.
        /// </summary>
        [ImportingConstructor]
        public DialogService()
        {
            _folderBrowser = new DialogFolderBrowser();
        }

        /// <summary>
        /// Lets callers supply the folder browser and the export extension directly instead of
        /// going through composition.
        /// </summary>
        public DialogService(IDialogFolderBrowser folderBrowser, string defaultExtensionForXmlOrJsonExport)
        {
            DefaultExtensionForXmlOrJsonExport = defaultExtensionForXmlOrJsonExport;
            _folderBrowser = folderBrowser;
        }

        public string DefaultExtensionForXmlOrJsonExport { get; set; }

        public void ApplicationIcon(ImageSource icon)
        {
            _icon = icon;
        }

        /// <summary>
        /// The owner is the window showing ownerDialogViewModel, falling back to the main window;
        /// see FindOwnerWindow.
        /// </summary>
        public bool? ShowModalDialog(IDialogViewModel ownerDialogViewModel, IDialogViewModel contentViewModel)
        {
            return ShowModalDialog(FindOwnerWindow(ownerDialogViewModel), contentViewModel);
        }

        /// <summary>
        /// The owner is the innermost dialog still open, or the main window when none is; see
        /// CurrentModalWindow.
        /// </summary>
        public bool? ShowModalDialog(IDialogViewModel contentViewModel)
        {
            return ShowModalDialog(CurrentModalWindow, contentViewModel);
        }
        public bool? ShowModalDialog(IDialogViewModel contentViewModel, ResizeMode resizeMode)
        {
            return ShowModalDialog(CurrentModalWindow, contentViewModel, resizeMode);
        }

        /// <summary>
        /// Show returns at once and the dialog is not pushed on the modal stack, so later modal
        /// calls never use it as their owner.
        /// </summary>
        public void ShowModelessDialog(IDialogViewModel contentViewModel)
        {
            var dialogView = CreateDialog(contentViewModel);
            dialogView.Show();
        }

        /// <summary>
        /// Sizes the dialog to 90% of the width and 80% of the height of the working area of the
        /// main window's screen, converted to WPF units. For a 1920 by 1040 area at factor 1.0 this
        /// gives 1728 by 832. Nothing is shown when there is no main window.
        /// </summary>
        public void ShowModelessDialogWithPerfectSize(IDialogViewModel contentViewModel)
        {
            var window = Application.Current.MainWindow;
            if (window == null)
            {
                return;
            }

            var workingArea = SystemScreen.GetScreenFor(window).WorkingArea;
            var source = PresentationSource.FromVisual(window);
            // M11 is the horizontal device-to-WPF scale factor; 1.0 is used when the window has no
            // presentation source yet.
            var scalingWithResolution = source?.CompositionTarget != null ? source.CompositionTarget.TransformFromDevice.M11 : 1.0;

            var dialogView = CreateDialog(contentViewModel);
            // Manual sizing is required so that content sizing does not override the explicit
            // Width and Height set below.
            dialogView.SizeToContent = SizeToContent.Manual;
            dialogView.Width = 0.90 * workingArea.Width * scalingWithResolution;
            dialogView.Height = 0.80 * workingArea.Height * scalingWithResolution;
            dialogView.Show();
        }

        public DialogResponse ShowMessageBoxInfo(string message)
        {
            return ShowMessageBoxWithOkButton(message, DialogImage.Question);
        }

        public DialogResponse ShowMessageBoxWarning(string warningMessage)
        {
            return ShowMessageBoxWithOkButton(warningMessage, DialogImage.Warning);
        }

        public DialogResponse ShowMessageBoxError(string errorMessage)
        {
            return ShowMessageBoxWithOkButton(errorMessage, DialogImage.Error);
        }

        public DialogResponse ShowMessageBoxYesNo(string questionMessage)
        {
            return ShowMessageBoxWithYesNoButtons(questionMessage);
        }

        public DialogResponse ShowMessageBoxOkCancel(string message)
        {
            return ShowMessageBoxWithOkCancelButtons(message, true);
        }

        public DialogResponse ShowMessageBoxOkCancelWithOkAsDefault(string message)
        {
            return ShowMessageBoxWithOkCancelButtons(message, false);
        }

        private DialogResponse ShowMessageBoxWithOkButton(string message, DialogImage icon)
        {
            var buttons = new DialogCommandButtonViewModel[] { new DialogCommandButtonViewModel("_OK", DialogResponse.OK, false, true) };
            return ShowMessageBox(message, buttons, icon);
        }

        private DialogResponse ShowMessageBoxWithOkCancelButtons(string messageBoxText, bool cancelAsDefault)
        {
            // The fourth argument is true for exactly one button: Cancel when cancelAsDefault is
            // true, OK otherwise.
            var buttons = new DialogCommandButtonViewModel[] { new DialogCommandButtonViewModel("_OK", DialogResponse.OK, false, cancelAsDefault == false), new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, cancelAsDefault) };
            return ShowMessageBox(messageBoxText, buttons, DialogImage.Question);
        }

        private DialogResponse ShowMessageBoxWithYesNoButtons(string messageBoxText)
        {
            var buttons = new DialogCommandButtonViewModel[] { new DialogCommandButtonViewModel("_Yes", DialogResponse.Yes, false, false), new DialogCommandButtonViewModel("_No", DialogResponse.No, false, true) };
            return ShowMessageBox(messageBoxText, buttons, DialogImage.Passed);
        }

        /// <summary>
        /// The bool? returned by the window is discarded. The answer is the Result held by the
        /// message box view model once its window has closed, so it depends on which button closed
        /// it.
        /// </summary>
        public DialogResponse ShowMessageBox(string messageBoxText, DialogCommandButtonViewModel[] buttonViewModels, DialogImage icon)
        {
            var messageBoxViewModel = new OurOwnMessageBoxViewModel(messageBoxText, buttonViewModels, icon);
            ShowModalDialog(CurrentModalWindow, messageBoxViewModel, ResizeMode.NoResize);
            return messageBoxViewModel.Result;
        }

        /// <summary>
        /// Same flow as above, but the owner is looked up by view model and the buttons come from a
        /// DialogButton value rather than explicit button view models.
        /// </summary>
        public DialogResponse ShowMessageBox(IDialogViewModel ownerDialogViewModel, string messageBoxText, DialogButton button, DialogImage icon)
        {
            var messageBoxViewModel = new OurOwnMessageBoxViewModel(messageBoxText, button, icon);
            ShowModalDialog(FindOwnerWindow(ownerDialogViewModel), messageBoxViewModel, ResizeMode.NoResize);
            return messageBoxViewModel.Result;
        }

        /// <summary>
        /// Stored for later exception dialogs. Each launcher keeps the delegate it was given, so
        /// setting it again affects only dialogs created afterwards.
        /// </summary>
        public void SetInstrumentDiagnosticsCollectorFunc(Func<bool, IInstrumentDiagnosticsCollector> createInstrumentDiagnosticsCollectorFunc)
        {
            _createInstrumentDiagnosticsCollectorFunc = createInstrumentDiagnosticsCollectorFunc;
        }

        public void ShowException(Exception exception)
        {
            ShowModalDialog(CurrentModalWindow, CreateExceptionDialogViewModel(exception, new LogfileGetter(true, null), false), ResizeMode.NoResize);
        }

        public void ShowException(Exception exception, ILogfileGetter logfileGetter)
        {
            ShowModalDialog(CurrentModalWindow, CreateExceptionDialogViewModel(exception, logfileGetter, false), ResizeMode.NoResize);
        }

        public void ShowException(Exception exception, ILogfileGetter logfileGetter, bool alwaysDisplayExceptionDetails)
        {
            ShowModalDialog(CurrentModalWindow, CreateExceptionDialogViewModel(exception, logfileGetter, alwaysDisplayExceptionDetails), ResizeMode.NoResize);
        }

        public void ShowException(IDialogViewModel ownerDialogViewModel, Exception exception)
        {
            ShowModalDialog(ownerDialogViewModel, CreateExceptionDialogViewModel(exception, new LogfileGetter(true, null), false));
        }

        /// <summary>
        /// isCbCM simply mirrors alwaysDisplayExceptionDetails and is passed as the view model's
        /// second argument. A new ErrorReportDialogLauncher is built for each exception dialog and
        /// given this service, so the report dialog opens through the same modal path.
        /// </summary>
        private ExceptionDialogViewModel CreateExceptionDialogViewModel(Exception exception, ILogfileGetter logfileGetter, bool alwaysDisplayExceptionDetails)
        {
            var isCbCM = false;
            if (alwaysDisplayExceptionDetails)
            {
                isCbCM = true;
            }
            else
            {
                isCbCM = false;
            }

            var errorReportDialogLauncher = new ErrorReportDialogLauncher(this, _createInstrumentDiagnosticsCollectorFunc, logfileGetter);

            return new ExceptionDialogViewModel(new ExceptionDialogModel(exception), isCbCM, errorReportDialogLauncher);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public bool? ShowSaveToFileDialog(IDialogViewModel ownerDialogViewModel, ref string fileName, string fileFilter, string defaultExtension, string title)
        {
            return ShowSaveToFileDialog(ownerDialogViewModel, ref fileName, fileFilter, defaultExtension, title, null);
        }

        /// <summary>
        /// Index 0 tells ShowSaveDialog to keep the dialog's own filter choice; the index it writes
        /// back is discarded here.
        /// </summary>
        public bool? ShowSaveToFileDialog(IDialogViewModel ownerDialogViewModel, ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
        {
            var selectedFilterIndex = 0;
            return ShowSaveDialog(FindOwnerWindow(ownerDialogViewModel), ref fileName, fileFilter, defaultExtension, title, ref selectedFilterIndex, initialDirectory, true);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
        public bool? ShowSaveToFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title)
        {
            return ShowSaveToFileDialog(ref fileName, fileFilter, defaultExtension, title, null);
        }

        public bool? ShowSaveToFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
        {
            var selectedFilterIndex = 0;

            return ShowSaveDialog(Application.Current.MainWindow, ref fileName, fileFilter, defaultExtension, title, ref selectedFilterIndex, initialDirectory);
        }

        /// <summary>
        /// The only overload that lets the caller set the starting filter and the overwrite prompt,
        /// and read back the filter the user chose.
        /// </summary>
        public bool? ShowSaveToFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory, ref int selectedFilterIndex, bool overwritePrompt)
        {
            return ShowSaveDialog(Application.Current.MainWindow, ref fileName, fileFilter, defaultExtension, title, ref selectedFilterIndex, initialDirectory, overwritePrompt);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#")]
        public bool? ShowOpenFromFileDialog(IDialogViewModel ownerDialogViewModel, ref string fileName, string fileFilter, string defaultExtension, string title)
        {
            return ShowOpenFromFileDialog(ownerDialogViewModel, ref fileName, fileFilter, defaultExtension, title, null);
        }

        public bool? ShowOpenFromFileDialog(IDialogViewModel ownerDialogViewModel, ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
        {
            return ShowOpenDialog(FindOwnerWindow(ownerDialogViewModel), ref fileName, fileFilter, defaultExtension, title, initialDirectory);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#")]
        public bool? ShowOpenFromFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title)
        {
            return ShowOpenFromFileDialog(ref fileName, fileFilter, defaultExtension, title, null);
        }

        public bool? ShowOpenFromFileDialog(ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory)
        {
            return ShowOpenDialog(Application.Current.MainWindow, ref fileName, fileFilter, defaultExtension, title, initialDirectory);
        }

        /// <summary>
        /// Returns every selected path through fileNames; on cancel, the array the caller passed in
        /// is left as it was.
        /// </summary>
        public bool? ShowOpenFromFileDialog(ref string[] fileNames, string fileFilter, string defaultExtension, string title, string initialDirectory)
        {
            return ShowOpenDialog(Application.Current.MainWindow, ref fileNames, fileFilter, defaultExtension, title, initialDirectory);
        }

        /// <summary>
        /// Delegates to the folder browser chosen at construction.
        /// </summary>
        public bool ShowFolderBrowserDialog(DialogFolderBrowserId id, out string selectedPath)
        {
            return _folderBrowser.ShowFolderBrowserDialog(id, out selectedPath);
        }

        /// <summary>
        /// The zoom is copied to the view model before the view binds to it. The dialog is pushed
        /// before ShowDialog, so message boxes or errors raised while it is open get it as their
        /// owner, and it is popped once it closes.
        /// </summary>
        private bool? ShowModalDialog(Window parent, IDialogViewModel viewModel, ResizeMode resizeMode = ResizeMode.NoResize)
        {
            viewModel.ZoomValue = GetZoomValue();
            var dialog = CreateView(viewModel);

            _modalStack.Push(dialog);

            // A window that is not loaded cannot serve as owner. In that case the dialog centers
            // on the screen, stays on top and appears in the taskbar so it remains reachable
            // without an owner.
            if (parent != null && parent.IsLoaded)
            {
                dialog.Owner = parent;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                dialog.Topmost = true;
                dialog.ShowInTaskbar = true;
            }

            dialog.ResizeMode = resizeMode;

            // Runs after Owner is set; when parent is null, SetMaxSize measures against the dialog
            // itself.
            SetMaxSize(dialog, parent);

            var result = dialog.ShowDialog();

            _modalStack.Pop();

            return result;
        }

        /// <summary>
        /// Shared setup for non-modal dialogs: centered on screen with no owner, and capped to the
        /// main window's screen.
        /// </summary>
        private DialogView CreateDialog(IDialogViewModel viewModel)
        {
            viewModel.ZoomValue = GetZoomValue();
            var dialog = CreateView(viewModel);
            dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            SetMaxSize(dialog, Application.Current.MainWindow);
            return dialog;
        }

        /// <summary>
        /// Every DialogView is built here, so the icon and DataContext are set the same way for
        /// modal and non-modal dialogs.
        /// </summary>
        private DialogView CreateView(IDialogViewModel viewModel)
        {
            var dialog = new DialogView { DataContext = viewModel };

            if (_icon != null)
            {
                dialog.Icon = _icon;
            }
            return dialog;
        }

        /// <summary>
        /// fileName seeds the dialog and is replaced only when the user confirms, so on cancel the
        /// caller keeps the value passed in. FilterIndex is 1-based, and a selectedFilterIndex of 0
        /// leaves the dialog's default. The index in effect when the dialog closes is written back
        /// even on cancel.
        /// </summary>
        private static bool? ShowSaveDialog(Window parent, ref string fileName, string fileFilter, string defaultExtension, string title, ref int selectedFilterIndex, string initialDirectory = null, bool overwritePrompt = true)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog { Filter = fileFilter, FileName = fileName, Title = title, DefaultExt = defaultExtension };

            if (initialDirectory != null)
            {
                saveFileDialog.InitialDirectory = initialDirectory;
            }

            if (selectedFilterIndex != 0)
            {
                saveFileDialog.FilterIndex = selectedFilterIndex;
            }

            saveFileDialog.OverwritePrompt = overwritePrompt;

            var result = saveFileDialog.ShowDialog(parent);

            if (result == true)
            {
                fileName = saveFileDialog.FileName;
            }

            selectedFilterIndex = saveFileDialog.FilterIndex;

            return result;
        }

        /// <summary>
        /// fileName seeds the dialog and is replaced with the dialog's FileName only when the user
        /// confirms.
        /// </summary>
        private static bool? ShowOpenDialog(Window parent, ref string fileName, string fileFilter, string defaultExtension, string title, string initialDirectory = null)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog { Filter = fileFilter, FileName = fileName, Title = title, DefaultExt = defaultExtension, Multiselect = true };

            if (initialDirectory != null)
            {
                openFileDialog.InitialDirectory = initialDirectory;
            }

            var result = openFileDialog.ShowDialog(parent);

            if (result == true)
            {
                fileName = openFileDialog.FileName;
            }

            return result;
        }

        private static bool? ShowOpenDialog(Window parent, ref string[] fileNames, string fileFilter, string defaultExtension, string title, string initialDirectory = null)
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog { Filter = fileFilter, Title = title, DefaultExt = defaultExtension, Multiselect = true };

            if (initialDirectory != null)
            {
                openFileDialog.InitialDirectory = initialDirectory;
            }

            var result = openFileDialog.ShowDialog(parent);

            if (result == true)
            {
                fileNames = openFileDialog.FileNames;
            }

            return result;
        }

        /// <summary>
        /// Caps the dialog to the working area of the screen holding parent, or the dialog itself
        /// when parent is null, converted with the horizontal device-to-WPF factor. At factor 0.8,
        /// a 1920 by 1080 area gives MaxWidth 1536 and MaxHeight 864.
        /// </summary>
        private static void SetMaxSize(Window dialog, Window parent)
        {
            var refWindow = parent ?? dialog;

            var workingArea = SystemScreen.GetScreenFor(refWindow).WorkingArea;
            var source = PresentationSource.FromVisual(refWindow);
            var scalingWithResolution = source?.CompositionTarget != null ? source.CompositionTarget.TransformFromDevice.M11 : 1.0;

            dialog.MaxWidth = Math.Floor(workingArea.Width * scalingWithResolution);
            dialog.MaxHeight = Math.Floor(workingArea.Height * scalingWithResolution);
        }

        /// <summary>
        /// Returns the top of the modal stack, or the main window when the stack is empty, and null
        /// when there is no main window. The first time the main window is returned it is pushed as
        /// a base entry. Because ShowModalDialog pops only what it pushed, the main window stays at
        /// the bottom of the stack afterwards.
        /// </summary>
        private Window CurrentModalWindow
        {
            get
            {
                if (_modalStack.Count > 0)
                {
                    return _modalStack.Peek();
                }

                var mainWindow = Application.Current.MainWindow;
                if (mainWindow == null)
                {
                    return null;
                }

                _modalStack.Push(mainWindow);
                return mainWindow;
            }
        }

        /// <summary>
        /// Finds the window showing viewModel by matching each registered view's DataContext by
        /// reference. A view that is not itself a Window resolves to the window hosting it, and
        /// each miss falls back to the main window, which may be null.
        /// </summary>
        private static Window FindOwnerWindow(object viewModel)
        {
            if (viewModel == null)
            {
                return Application.Current.MainWindow;
            }

            var view = RegisteredViews.FirstOrDefault(v => v.DataContext == viewModel);
            if (view == null)
            {
                return Application.Current.MainWindow;
            }

            var returnWindow = view as Window ?? Window.GetWindow(view);
            return returnWindow ?? Application.Current.MainWindow;
        }

        /// <summary>
        /// Builds a new read-only snapshot of the registered views on every access.
        /// </summary>
        public static ReadOnlyCollection<FrameworkElement> RegisteredViews => new ReadOnlyCollection<FrameworkElement>(PossibleDialogParentProperty.Views.ToList());

        /// <summary>
        /// Takes the zoom from the main window's DataContext when it implements IDialogZoomParent
        /// and supplies a value; otherwise 1.0.
        /// </summary>
        private static double GetZoomValue()
        {
            var mainWindow = Application.Current.MainWindow;
            if (mainWindow == null)
            {
                return 1.0;
            }

            return (mainWindow.DataContext as IDialogZoomParent)?.ZoomValue ?? 1.0;
        }

        /// <summary>
        /// Windows currently shown modally by this service, with the innermost on top.
        /// </summary>
        private readonly Stack<Window> _modalStack = new Stack<Window>();
        private readonly IDialogFolderBrowser _folderBrowser;
        /// <summary>
        /// Null until SetInstrumentDiagnosticsCollectorFunc is called.
        /// </summary>
        private Func<bool, IInstrumentDiagnosticsCollector> _createInstrumentDiagnosticsCollectorFunc;
    }
}
