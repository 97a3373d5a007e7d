/*
 * Hosts the result panel for a run and picks a child view model from the run type's application
 * type. Immobilization runs get an immobilization result view model, tool-driver runs get a
 * browser-backed RunResultToolViewModel, and other types get none, only an explanatory header.
 * UpdateControls creates the child on first use and then forwards each new run to it through
 * IControlUpdater<Run>. The print and PDF commands and their flags defer to the child's CanPrint
 * and CanExportPdf, and they also require the run to have RunData. ExportIsEnabled is turned on by
 * a background task five seconds after construction.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using LormeLia;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces.RunResult;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class RunResultViewModel : ValidatingViewModel
    {
        private Run _run;
        private readonly IPrintable _runInformationPrintable;
        private readonly IDialogService _dialogService;
        private readonly ILogHandler _logHandler;
        /// <summary>
        /// Captured while the object is constructed, so the delayed background task can raise its
        /// change notice on the creating thread.
        /// </summary>
        private Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;
        private string _runResultHeader;
        private IRunResultViewModel _currentResultModel;

        public DelegateCommand PrintCommand { get; }

        public DelegateCommand SaveToPdfCommand { get; }

        public bool IsToolResult => CanPrint() || CanExportPdf();

        public bool CanSaveToPdf => CanExportPdf();

        public IRunResultViewModel CurrentResultViewModel { get; set; }

        public RunResultViewModel(Run run,
                                  IZoomControl zoom,
                                  IPrintable runInformationPrintable,
                                  IDialogService dialogService,
                                  ILogHandler logHandler)
        {
            _run = run;
            _runInformationPrintable = runInformationPrintable;
            Zoom = zoom;
            _dialogService = dialogService;
            _logHandler = logHandler;

            // Called before the commands exist. Being async void, it may return at its first
            // await, so the child view model can appear after the constructor has finished.
            UpdateControls(_run);

            PrintCommand = new DelegateCommand(PrintReport, CanPrint);
            SaveToPdfCommand = new DelegateCommand(SaveToSignedPdf, CanExportPdf);
            // After five seconds, ExportIsEnabled is set on a thread-pool thread, and its notice
            // is marshalled to the captured dispatcher.
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(5));
                ExportIsEnabled = true;
                _dispatcher.Invoke(() => RaisePropertyChanged(() => ExportIsEnabled));
            });
        }

        /// <summary>
        /// Returns early when the run or its type is null. CurrentResultModel then stays null, so a
        /// later UpdateControls call tries again.
        /// </summary>
        private async Task CreateViewModels()
        {
            if (_run?.RunType == null)
            {
                return;
            }
            
            switch (_run.RunType.ApplicationType)
            {
                case RunTypeEnumeration.Immobilization:
                    CurrentResultModel = new Control.ImmobilizationResult.ViewModels.ResultRunViewModel(
                        _run, _runInformationPrintable, _logHandler);
                    CurrentResultViewModel = CurrentResultModel;
                    RunResultHeader = "Immobilization result";
                    break;
                case RunTypeEnumeration.ToolDriver:
                    // Browser user data is kept in a fixed subfolder of the local application data
                    // folder, shared by every tool result view.
                    string userDataFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                                                   "Solrato",
                                                                   "WebBrowserUserData");
                    // Creating the factory is awaited, so the tool view model is assigned only
                    // after this completes.
                    var factory = await LormeLiaFactory.CreateAsync(userDataFolder);
                    CurrentResultModel = new RunResultToolViewModel(_run, Zoom, factory.CreateBrowser(), _dialogService);
                    CurrentResultViewModel = CurrentResultModel;
                    RunResultHeader = "Tool result";
                    break;
                // Other types leave no child, so CanPrint and CanExportPdf both return false.
                default:
                    RunResultHeader = "There is no result for this run type.";
                    CurrentResultModel = null;
                    break;
            }
        }

        public bool ExportIsEnabled { get; set; }

        /// <summary>
        /// Callers cannot await this, so they continue before a first-time child exists.
        /// </summary>
        public async void UpdateControls(Run run)
        {
            _run = run;
            // A child is created only once. Later runs reuse it, even when a new run has a
            // different application type.
            if (CurrentResultModel == null)
            {
                await CreateViewModels();
            }

            if (_run?.RunType == null)
            {
                return;
            }

            ((IControlUpdater<Run>)CurrentResultModel)?.UpdateControls(_run);
            // Re-raised after the child has seen the new run, because both flags depend on the
            // child and on RunData.
            RaisePropertyChanged(() => IsToolResult);
            RaisePropertyChanged(() => CanSaveToPdf);
        }

        public string RunResultHeader
        {
            get => _runResultHeader;
            set
            {
                if (_runResultHeader == value)
                {
                    return;
                }

                _runResultHeader = value;
                RaisePropertyChanged(() => RunResultHeader);
            }
        }

        public IRunResultViewModel CurrentResultModel
        {
            get => _currentResultModel;
            set
            {
                if (_currentResultModel == value)
                {
                    return;
                }

                _currentResultModel = value;
                RaisePropertyChanged(() => CurrentResultModel);
            }
        }

        public IZoomControl Zoom { get; }

        /// <summary>
        /// CanPrint is checked again because the command can also be executed directly; when it
        /// fails, an error dialog is shown instead.
        /// </summary>
        protected void PrintReport()
        {
            if (CanPrint())
            {
                CurrentResultModel.Print();
                return;
            }

            _dialogService.ShowMessageBoxError("You can only print a tool result report.");
        }

        protected void SaveToSignedPdf()
        {
            if (CanExportPdf())
            {
                CurrentResultModel.ExportPdf();
                return;
            }

            _dialogService.ShowMessageBoxError("You can only save a tool result report as pdf.");
        }

        /// <summary>
        /// Reads _run without a null check, so a run must be set. Dispose clears _run, so the Can
        /// methods need a live instance.
        /// </summary>
        private bool HasRunData => _run.RunData != null;

        protected bool CanPrint() => HasRunData && (CurrentResultModel?.CanPrint ?? false);

        protected bool CanExportPdf() => HasRunData && (CurrentResultModel?.CanExportPdf ?? false);

        private bool _disposed = false;

        /// <summary>
        /// The _disposed flag ensures the child is disposed only once. For a tool result, the
        /// child's Dispose also unhooks its zoom handler and disposes its browser.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _run = null;
                    (CurrentResultModel as IDisposable)?.Dispose();
                    CurrentResultModel = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
