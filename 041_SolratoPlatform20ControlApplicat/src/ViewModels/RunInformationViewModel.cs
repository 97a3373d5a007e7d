namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Documents;

    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.GxP.ViewModels;
    using Solrato.Platform20.Common.Instrument.Models;
    using Solrato.Platform20.Common.Instrument.ViewModels;
    using Solrato.Platform20.Common.MethodBuilderModel.Models;
    using Solrato.Platform20.Common.Print;
    using Solrato.Platform20.Common.SecurityManagement;
    using Solrato.Platform20.Common.SecurityManagement.Navigation;
    using Solrato.Platform20.Common.ViewModels;
    using Solrato.Platform20.Control.Common;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.DAL.Data.Service;
    using Solrato.Platform20.DAL.Entity.Interfaces;
    using Solrato.Platform20.DAL.Entity.Models;
    using Run = Solrato.Platform20.DAL.Entity.Models.Run;

    /// <summary>
    /// View model for one run's properties panel. It is printable through ToFlowDocumentBlock and
    /// owns the TrayPositionViewModel instances in TraysInRun, which it disposes when it replaces
    /// them or is itself disposed.
    /// </summary>
    public class RunInformationViewModel : ValidatingViewModel, IPrintable
    {
        private readonly IDialogService _dialogService;
        private readonly SolratoSessionInfo _session;
        private readonly INavigator _navigator;
        private readonly IShowMethodCallback _showMethodCallback;
        private TrayPositionViewModel _selectedTray;

        private readonly InsightSoftwareRights _rights;

        private readonly IRunMethodTemplateProvider _runMethodTemplateProvider;

        private AssayManager _assayManager;
        private readonly IControlSoftware _controlSoftware;

        public DelegateCommand OpenRunInEvalCommand { get; private set; }

        public DelegateCommand OpenRunMethodCommand { get; private set; }

        public DelegateCommand OpenProcedureMethodCommand { get; private set; }

        public DelegateCommand OpenRunChipInfoCommand { get; private set; }

        private Method _method;

        private Run _model;

        public List<TrayPositionViewModel> TraysInRun { get; private set; }

        public RunInformationViewModel(
            IDialogService dialogService,
            IControlSoftware controlSoftware,
            SolratoSessionInfo session,
            INavigator navigator,
            IShowMethodCallback showMethodCallback,
            AssayManager assayManager,
            Run model,
            bool isServiceMode,
            Method method,
            IRunMethodTemplateProvider runMethodTemplateProvider)
        {
            this._session = session;
            this._navigator = navigator;
            // Model is assigned before the commands are created, so its setter runs while the
            // command properties are still null. That is why the setter raises CanExecuteChanged
            // through null-conditional calls.
            this.Model = model;
            this.IsServiceMode = isServiceMode;

            this._dialogService = dialogService;

            _controlSoftware = controlSoftware;
            this._showMethodCallback = showMethodCallback;
            this._assayManager = assayManager;

            // Rights are taken from the session user once, at construction. CanOpenInEval later
            // reads them without checking them again.
            this._rights = new InsightSoftwareRights(session.User);

            this.OpenRunInEvalCommand = new DelegateCommand(this.OpenRunInEval, this.CanOpenRunInEval);
            this.OpenRunMethodCommand = new DelegateCommand(this.OpenRunMethod, this.CanOpenRunMethod);
            this.OpenProcedureMethodCommand = new DelegateCommand(this.OpenProcedureMethod, this.CanOpenProcedureMethod);
            this.OpenRunChipInfoCommand = new DelegateCommand(this.OpenRunChipInfo, this.CanOpenRunChipInfo);
            this.TraysInRun = new List<TrayPositionViewModel>();
            _method = method;

            _runMethodTemplateProvider = runMethodTemplateProvider;
        }

        /// <summary>
        /// Same as the other constructor, plus IsShowCommandSequenceSupported. Keep the order the
        /// same, so Model is set before the commands exist.
        /// </summary>
        public RunInformationViewModel(
            IDialogService dialogService,
            IControlSoftware controlSoftware,
            SolratoSessionInfo session,
            INavigator navigator,
            IShowMethodCallback showMethodCallback,
            AssayManager assayManager,
            Run model,
            bool isServiceMode,
            Method method,
            bool isShowCommandSequenceSupported,
            IRunMethodTemplateProvider runMethodTemplateProvider)
        {
            this._session = session;
            this._navigator = navigator;
            this.Model = model;
            this.IsServiceMode = isServiceMode;

            this._dialogService = dialogService;

            _controlSoftware = controlSoftware;
            this._showMethodCallback = showMethodCallback;
            this._assayManager = assayManager;

            this._rights = new InsightSoftwareRights(session.User);

            this.OpenRunInEvalCommand = new DelegateCommand(this.OpenRunInEval, this.CanOpenRunInEval);
            this.OpenRunMethodCommand = new DelegateCommand(this.OpenRunMethod, this.CanOpenRunMethod);
            this.OpenProcedureMethodCommand = new DelegateCommand(this.OpenProcedureMethod, this.CanOpenProcedureMethod);
            this.OpenRunChipInfoCommand = new DelegateCommand(this.OpenRunChipInfo, this.CanOpenRunChipInfo);
            this.TraysInRun = new List<TrayPositionViewModel>();
            _method = method;

            this.IsShowCommandSequenceSupported = isShowCommandSequenceSupported;
            _runMethodTemplateProvider = runMethodTemplateProvider;
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public Run Model
        {
            get
            {
                return this._model;
            }

            set
            {
                // Every property derived from Model is re-announced here because none of them
                // stores its own value. A new Model would otherwise leave bindings showing the old
                // run. Dispose also runs this setter with null.
                this._model = value;

                this.RaisePropertyChanged(() => this.RunName);
                this.RaisePropertyChanged(() => this.RunState);
                this.RaisePropertyChanged(() => this.RunStartDate);
                this.RaisePropertyChanged(() => this.RunStopDate);
                this.RaisePropertyChanged(() => this.RunByUserName);
                this.RaisePropertyChanged(() => this.RunByUserId);
                this.RaisePropertyChanged(() => this.ExitCode);
                this.RaisePropertyChanged(() => this.ErrorDescription);
                this.RaisePropertyChanged(() => this.InstrumentType);
                this.RaisePropertyChanged(() => this.InstrumentId);
                this.RaisePropertyChanged(() => this.ChipName);

                this.RaisePropertyChanged(() => this.ErrorExists);
                this.RaisePropertyChanged(() => this.IsPossibleToOpenMethod);
                this.RaisePropertyChanged(() => this.DisplayTrayPositions);

                // Only these three commands are refreshed. OpenProcedureMethodCommand depends on
                // session roles, not on Model.
                this.OpenRunInEvalCommand?.RaiseCanExecuteChanged();
                this.OpenRunMethodCommand?.RaiseCanExecuteChanged();
                this.OpenRunChipInfoCommand?.RaiseCanExecuteChanged();

                // For a published run, the procedure name is read from the database each time
                // Model is set. Each assignment opens and disposes one ControlService connection.
                if (this.IsPublished)
                {
                    using (var service = new ControlService(this._session.Database.ConnectionString))
                    {
                        if (this.Model.PublishedProcedureId != null)
                        {
                            this.PublishedName = service.GetPublishedProcedureName(this.Model.PublishedProcedureId.Value);
                        }
                    }

                    this.PublishedVersion = null;
                    if (Model.PublishedProcedureVersion != null)
                    {
                        // The version is formatted with the current culture, so the printed text
                        // follows the user's locale.
                        this.PublishedVersion = this.Model.PublishedProcedureVersion.Value.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
                else
                {
                    // Clearing both values for unpublished runs keeps a previous run's procedure
                    // from staying on screen.
                    this.PublishedName              = null;
                    this.PublishedVersion           = null;
                }

                // PublishedName and PublishedVersion have private auto-setters with no
                // notification, so they are announced here after both are assigned.
                this.RaisePropertyChanged(() => this.PublishedName);
                this.RaisePropertyChanged(() => this.PublishedVersion);
            }
        }

        /// <summary>
        /// Tray positions are rebuilt only while DisplayTrayPositions holds. Otherwise the call
        /// does nothing and the current TraysInRun stays as it is.
        /// </summary>
        public void UpdateRunInformationWithRackTrayPositioning(List<IRackTray> rackTrays)
        {
            if (this.DisplayTrayPositions)
            {
                this.DisplayTrayInfo(rackTrays);
            }
        }

        /// <summary>
        /// Replaces TraysInRun with view models for the used rack trays, sorted by
        /// TrayPositionInHotel. Pinned state and the selection are kept across refreshes by
        /// matching TrayPositionInHotel.
        /// </summary>
        private void DisplayTrayInfo(List<IRackTray> rackTrays)
        {
            List<TrayPositionViewModel> newTrayPositions = new List<TrayPositionViewModel>();

            // A null list returns before anything changes, so the existing trays and selection are
            // left untouched.
            if (rackTrays == null)
            {
                return;
            }

            // index counts every entry, including null and unused ones, so each tray gets its
            // zero-based place in the incoming list. For example, [used, null, used] gives
            // positions 0 and 2, not 0 and 1.
            int index = 1;
            foreach (var rackTray in rackTrays)
            {
                if (rackTray != null)
                {
                    if (rackTray.IsUsed)
                    {
                        TrayPositionViewModel tray = new TrayPositionViewModel(this._controlSoftware, this.Model, this._method, rackTray, index - 1);
                        // SingleOrDefault throws if two existing trays share a
                        // TrayPositionInHotel, so the hotel position has to be unique within a
                        // run.
                        TrayPositionViewModel existingTray = this.TraysInRun.SingleOrDefault(t => t.TrayPositionInHotel == rackTray.TrayPositionInHotel);
                        if (existingTray != null)
                        {
                            tray.IsPinned = existingTray.IsPinned;
                        }


                        newTrayPositions.Add(tray);
                    }
                }

                index++;
            }

            // The old list is kept so its trays can be disposed after the bindings have moved to
            // the new list.
            var oldTrays = this.TraysInRun;
            this.TraysInRun = newTrayPositions.OrderBy(x => x.TrayPositionInHotel).ToList();

            TrayPositionViewModel newSelectedTray;

            if (this._selectedTray != null)
            {
                // The previous selection is found again by hotel position. If that position is no
                // longer used, the selection becomes null rather than falling back to the first
                // tray.
                newSelectedTray = this.TraysInRun.SingleOrDefault(t => t.TrayPositionInHotel == this._selectedTray.TrayPositionInHotel);
            }
            else
            {
                // With no previous selection, the first tray by hotel position is selected. The
                // result is null when no tray is used.
                newSelectedTray = this.TraysInRun.FirstOrDefault();
            }

            // TraysInRun is raised before SelectedTray is set, so the selection refers to an item
            // already in the bound list.
            this.RaisePropertyChanged(() => this.TraysInRun);
            this.RaisePropertyChanged(() => this.NoPositionsInMethod);
            this.SelectedTray = newSelectedTray;

            // Disposal comes last so that no binding still points at a disposed tray while the new
            // list is being published.
            oldTrays.ForEach(t => 
                {
                    t.Dispose();
                });
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is service mode.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is service mode; otherwise, <c>false</c>.
        /// </value>
        public bool IsServiceMode
        {
            get
            {
                return this._isServiceMode;
            }

            set
            {
                // Returning early on an unchanged value avoids a redundant IsPossibleToOpenMethod
                // notification.
                if (this._isServiceMode == value)
                {
                    return;
                }

                this._isServiceMode = value;
                this.RaisePropertyChanged(() => this.IsPossibleToOpenMethod);
            }
        }

        /// <summary>
        /// Gets the name of the run.
        /// </summary>
        /// <value>
        /// The name of the run.
        /// </value>
        public string RunName => Model?.Name;

        /// <summary>
        /// Gets the header of the run name.
        /// </summary>
        /// <value>
        /// The header of the run name.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string RunNameHeader => "Run name";

        /// <summary>
        /// Gets the header for the run path.
        /// </summary>
        /// <value>
        /// The header for the run path.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string RunPathHeader => "Path";

        /// <summary>
        /// Gets the header of the run state.
        /// </summary>
        /// <value>
        /// The header of the run state.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string RunStateHeader => "Run state";

        /// <summary>
        /// Gets the header of the exit code.
        /// </summary>
        /// <value>
        /// The header of the exit code.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string ExitCodeHeader => "Error code";

        /// <summary>
        /// Gets the header of the error description.
        /// </summary>
        /// <value>
        /// The header of the error description.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string ErrorDescriptionHeader => "Error description";

        /// <summary>
        /// Gets the header of the run start date.
        /// </summary>
        /// <value>
        /// The header of the run start date.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string RunStartDateHeader => "Start date";

        /// <summary>
        /// Gets the header of the run stop date.
        /// </summary>
        /// <value>
        /// The header of the run stop date.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string RunStopDateHeader => "Stop date";

        /// <summary>
        /// Gets the header of the run user.
        /// </summary>
        /// <value>
        /// The header of the run user.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string RunByUserNameHeader => "User";

        /// <summary>
        /// Gets the header of the run user id.
        /// </summary>
        /// <value>
        /// The header of the run user id.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string RunByUserIdHeader => "User id";

        /// <summary>
        /// Gets the header of the instrument.
        /// </summary>
        /// <value>
        /// The header of the instrument.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string InstrumentTypeHeader => "Instrument type";

        /// <summary>
        /// Gets the header of the instrument id.
        /// </summary>
        /// <value>
        /// The header of the instrument id.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string InstrumentIdHeader => "Instrument id";

        /// <summary>
        /// Gets the header of the chip id.
        /// </summary>
        /// <value>
        /// The header of the chip id.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string ChipNameHeader => "Chip id";

        /// <summary>
        /// Gets the method name header.
        /// </summary>
        /// <value>
        /// The method name header.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string MethodNameHeader => "Method";

        /// <summary>
        /// Gets the name of the published procedure.
        /// </summary>
        /// <value>
        /// The name of the published procedure.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string PublishedNameHeader => "Procedure";

        /// <summary>
        /// Header text for the procedure version row, bound from XAML and copied into the print
        /// data.
        /// </summary>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string PublishedVersionHeader => "Procedure revision";

        /// <summary>
        /// Gets the product name header.
        /// </summary>
        /// <value>
        /// The product name header.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string ProductNameHeader => "Software name";

        /// <summary>
        /// Gets the software version header.
        /// </summary>
        /// <value>
        /// The software version header.
        /// </value>
        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "XAML binding")]
        public string SoftwareVersionHeader => "Software version";

        /// <summary>
        /// Gets the run path.
        /// </summary>
        /// <value>
        /// The run path.
        /// </value>
        public string RunPath
        {
            get
            {
                var flatListOfFolders = this._assayManager.FolderTreeModel.GetFoldersInFlatList;
                // First throws when no folder in the flat list matches the run's folder. It also
                // throws when Model is null, because the lambda then compares every FolderId with
                // null.
                var folder = flatListOfFolders.First(x => x.FolderId == Model?.Folder.FolderId);

                return this.GetFolderPath(flatListOfFolders, folder, this.RunName);
            }
        }

        /// <summary>
        /// Gets the folder path.
        /// </summary>
        /// <param name="listOfFolders">The list of folders.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="path">The path.</param>
        /// <returns>
        /// The path of the folders.
        /// </returns>
        public string GetFolderPath(List<IFolder> listOfFolders, IFolder folder, string path)
        {
            // Walks up the parent chain, prefixing each folder name with a backslash. For example,
            // run "R1" in "Sub" under root "Lab" gives "Lab\Sub\R1".
            if (folder.ParentFolder == null)
            {
                return folder.Name + "\\" + path;
            }

            // A parent missing from the list yields null here, and the next call fails on
            // folder.ParentFolder.
            return this.GetFolderPath(listOfFolders, listOfFolders.FirstOrDefault(x => x.FolderId == folder.ParentFolder.FolderId), folder.Name + "\\" + path);
        }

        /// <summary>
        /// Gets the state of the run.
        /// </summary>
        /// <value>
        /// The state of the run.
        /// </value>
        public string RunState => this.Model?.State.ToString();

        /// <summary>
        /// Gets the start date of the run.
        /// </summary>
        /// <value>
        /// The start date of the run.
        /// </value>
        public string RunStartDate
        {
            get
            {
                // CreateDate and StopDate are converted to local time and formatted with "G", the
                // current culture's short date plus long time.
                return this.Model != null ? String.Format(CultureInfo.CurrentCulture, 
                    "{0:G}", 
                    this.Model.CreateDate.LocalDateTime) : null;
            }
        }

        /// <summary>
        /// Gets the stop date of the run.
        /// </summary>
        /// <value>
        /// The stop date of the run.
        /// </value>
        public string RunStopDate
        {
            get
            {
                if (this.Model != null && Model.StopDate != null)
                {
                    return String.Format(CultureInfo.CurrentCulture,
                        "{0:G}",
                        this.Model.StopDate.Value.LocalDateTime);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the name of the run by user.
        /// </summary>
        /// <value>
        /// The name of the run by user.
        /// </value>
        public string RunByUserName => this.Model?.CreatedBySolratoUser?.FullName ?? "???";

        /// <summary>
        /// Gets the run by user identifier.
        /// </summary>
        /// <value>
        /// The run by user identifier.
        /// </value>
        public string RunByUserId => this.Model?.CreatedBySolratoUser?.IdentityName ?? "???";

        /// <summary>
        /// Gets the exit code.
        /// </summary>
        /// <value>
        /// The exit code.
        /// </value>
        public string ExitCode => this.Model != null ? this.Model.ExitCode : null;

        /// <summary>
        /// Gets the error description.
        /// </summary>
        /// <value>
        /// The error description.
        /// </value>
        public string ErrorDescription => this.Model != null ? this.Model.ErrorDescription : null;

        /// <summary>
        /// Gets a value indicating whether [error exists].
        /// </summary>
        /// <value>
        /// <c>true</c> if [error exists]; otherwise, <c>false</c>.
        /// </value>
        public bool ErrorExists => this.Model != null && this.Model.State == DAL.Entity.Models.RunState.Failed;

        /// <summary>
        /// Gets the instrument identifier.
        /// </summary>
        /// <value>
        /// The instrument identifier.
        /// </value>
        public string InstrumentId => this.Model != null && this.Model.Instrument != null ? this.Model.Instrument.InstrumentId.ToString(System.Globalization.CultureInfo.InvariantCulture) : null;

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        /// <value>
        /// The instrument.
        /// </value>
        public string InstrumentType => this.Model != null && this.Model.Instrument != null ? this.Model.Instrument.ProcessingUnit : null;

        /// <summary>
        /// Gets the chip name.
        /// </summary>
        /// <value>
        /// The chip name.
        /// </value>
        public string ChipName => this.Model != null && this.Model.Chip != null ? this.Model.Chip.Name : null;

        /// <summary>
        /// Gets the name of the method.
        /// </summary>
        /// <value>
        /// The name of the method.
        /// </value>
        public string MethodName
        {
            get
            {
                // "Unsaved" is returned whenever the template is missing or has an empty name, or
                // Model is null.
                string result = "Unsaved";

                // The provider is called even when Model is null, so it has to accept null.
                MethodTemplate methodTemplate = _runMethodTemplateProvider.GetMethodTemplate(this.Model);

                if (this.Model != null && methodTemplate != null && !String.IsNullOrEmpty(methodTemplate.Name))
                {
                    result = methodTemplate.Name;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the name of the published procedure.
        /// </summary>
        /// <value>
        /// The name of the published procedure
        /// </value>
        public string PublishedName { get; private set; }

        public string PublishedVersion { get; private set; }

        /// <summary>
        /// Gets the software version.
        /// </summary>
        /// <value>
        /// The software version.
        /// </value>
        public string SoftwareVersion => string.IsNullOrEmpty(this.Model?.Version?.SoftwareVersion) ? string.Empty : this.Model.Version.SoftwareVersion;

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <value>
        /// The name of the product.
        /// </value>
        public string ProductName => string.IsNullOrEmpty(this.Model?.Version?.ProductName) ? string.Empty : this.Model.Version.ProductName;

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>
        /// The display name.
        /// </value>
        public static string DisplayName => "Information";

        /// <summary>
        /// Gets a value indicating whether [possible to open method].
        /// </summary>
        /// <value>
        /// <c>true</c> if [possible to open method] is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsPossibleToOpenMethod
        {
            get
            {
                // && binds tighter than ||, so service mode is required only for immobilization
                // runs. MDL runs can always open their method when RunType is set.
                return this.Model != null && this.Model.RunType != null &&
                    (this.Model.RunType.ApplicationType == RunTypeEnumeration.Immobilization && this.IsServiceMode ||
                    this.Model.RunType.ApplicationType == RunTypeEnumeration.Mdl);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can open in eval.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can open in eval; otherwise, <c>false</c>.
        /// </value>
        public bool CanOpenInEval
        {
            get
            {
                // Published (regulated) runs are checked against a separate right from ordinary
                // runs.
                return !this.IsPublished
                    ? (this._rights.CanOpenRunsInEval)
                    : (this._rights.CanOpenRegulatedRunsInEval);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is published.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is published; otherwise, <c>false</c>.
        /// </value>
        public bool IsPublished => this.Model?.PublishedProcedureId != null ? true : false;

        /// <summary>
        /// Gets a value indicating whether this instance is tool.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is tool; otherwise, <c>false</c>.
        /// </value>
        public bool IsTool => this.Model != null && (this.Model.RunType.ApplicationType == RunTypeEnumeration.ToolDriver);

        /// <summary>
        /// Gets a value indicating whether [display method].
        /// </summary>
        /// <value>
        /// <c>true</c> if [display method]; otherwise, <c>false</c>.
        /// </value>
        public bool DisplayMethod
        {
            get
            {
                if (this.Model != null && !this.IsTool)
                {
                    // MethodName and this call both ask the provider for the same template, so it
                    // is queried twice per read.
                    return this.MethodName == this._runMethodTemplateProvider.GetMethodTemplate(Model)?.Name;
                }

                return false;
            }
        }

        /// <summary>
        /// True when Model is null, so trays can be filled before a run is assigned. With a model,
        /// trays show only while the run is running.
        /// </summary>
        public bool DisplayTrayPositions => this.Model == null || this.Model.State == DAL.Entity.Models.RunState.Running;

        /// <summary>
        /// Also true when TraysInRun is null, which it is after Dispose.
        /// </summary>
        public bool NoPositionsInMethod => (this.TraysInRun?.Count ?? 0) <= 0;

        /// <summary>
        /// Gets or sets the selected trayPosition.
        /// </summary>
        /// <value>
        /// The selected trayPosition.
        /// </value>
        public TrayPositionViewModel SelectedTray
        {
            get
            {
                return this._selectedTray;
            }

            set
            {
                // This is a reference comparison. A new TrayPositionViewModel for the same hotel
                // position still counts as a change.
                if (value == this._selectedTray)
                {
                    return;
                }

                this._selectedTray = value;
                this.RaisePropertyChanged(() => this.SelectedTray);
            }
        }

        /// <summary>
        /// Opens the run in eval.
        /// </summary>
        private void OpenRunInEval()
        {
            if (this.Model != null)
            {
                // The command's CanExecute already checks installation, but this repeats it
                // because the state can change between CanExecute and execution.
                if (this._navigator.IsAnotherApplicationInstalled(SolratoInsightApplicationType.Evaluation))
                {
                    // Eval opens on the one-cycle view of this run, identified by RunId.
                    this._navigator.StartAnotherApplication(SolratoInsightApplicationType.Evaluation, NavigationTarget.OneCycleView, this.Model.RunId);
                }
                else
                {
                    this._dialogService.ShowMessageBoxError("Navigating between applications is currently not possible.");
                }
            }
            else
            {
                this._dialogService.ShowMessageBoxInfo("Navigating between applications is currently not possible. Only started runs can be evaluated.");
            }
        }

        /// <summary>
        /// Determine whether Eval is installed.
        /// </summary>        
        private bool EvalIsInstalled()
        {
            // A missing navigator counts as Eval not being installed, so the command is disabled
            // instead of throwing.
            if (this._navigator == null)
            {
                return false;
            }

            return this._navigator.IsAnotherApplicationInstalled(SolratoInsightApplicationType.Evaluation);
        }

        /// <summary>
        /// Determines whether this instance can open run in eval.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can open run in eval; otherwise, <c>false</c>.
        /// </returns>
        private bool CanOpenRunInEval()
        {
            return this.Model != null && this.EvalIsInstalled();
        }

        /// <summary>
        /// Opens the run method.
        /// </summary>
        private void OpenRunMethod()
        {
            // This is true only when a method exists and has an empty ChannelSelections list. A
            // null method or null selections does not block opening.
            var assaySteps = _method?.ChannelSelections?.Count == 0;

            if (this.Model != null && !assaySteps && _runMethodTemplateProvider.GetMethodTemplate(this.Model) != null)
            {
                this._showMethodCallback.ShowRunMethod(this.Model.RunId);
            }
            else
            {
                this._dialogService.ShowMessageBoxError("Cannot retrieve the method for this run.");
            }
        }

        /// <summary>
        /// Determines whether this instance [can open method handling in run move].
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance [can open method handling in run move]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanOpenRunMethod()
        {
            // Always enabled, so the checks in OpenRunMethod report failures through a dialog
            // instead of disabling the button.
            return true;
        }

        /// <summary>
        /// Opens the run method.
        /// </summary>
        private void OpenProcedureMethod()
        {
            // Only IsPublished and the assay manager are checked. The method shown is still looked
            // up by the run's RunId.
            if (this.IsPublished && this._assayManager != null)
            {
                this._showMethodCallback.ShowRunMethod(this.Model.RunId);
            }
            else
            {
                this._dialogService.ShowMessageBoxError("Cannot retrieve the procedure method for this run.");
            }
        }

        /// <summary>
        /// Determines whether this instance [can open run method].
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance [can open run method]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanOpenProcedureMethod()
        {
            // Enabled if the session holds any role other than SolratoGxPadministrator, compared
            // case-sensitively. A user with only that role cannot use the command.
            return Role.AllRoles.Where(r => !r.Equals("SolratoGxPadministrator", StringComparison.Ordinal)).Any(this._session.HasRole);
        }

        /// <summary>
        /// Opens the chip information.
        /// </summary>
        private void OpenRunChipInfo()
        {
            if (this.Model?.Chip != null)
            {
                List<ActivityHistory> immobilizationActivityHistories;

                // The connection is disposed before the modal dialog opens, so it is not held
                // while the dialog is shown.
                using (var service = new ActionHistoryService(this._session.Database.ConnectionString, true))
                {
                    immobilizationActivityHistories = service.GetImmobilizationActivityHistoriesByChipId(this.Model.Chip.ChipId);
                }

                // A null instrument passes a null type through to ChipInfoModel.
                var viewModel = new ChipInfoViewModel(new ChipInfoModel(this.Model.Chip, immobilizationActivityHistories, this.Model.Instrument?.Type));
                this._dialogService.ShowModalDialog(viewModel);
            }
            else
            {
                this._dialogService.ShowMessageBoxInfo("No chip information exists for the run.");
            }
        }

        /// <summary>
        /// Determines whether this instance can open run chip information.
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can open run chip information; otherwise, <c>false</c>.
        /// </returns>
        private bool CanOpenRunChipInfo()
        {
            return this.Model?.Chip != null;
        }

        /// <summary>
        /// Re-announces only the fields that change while a run progresses. Name, user, instrument
        /// and chip stay as they were when Model was set.
        /// </summary>
        internal void Refresh()
        {
            RaisePropertyChanged(() => RunStopDate);
            RaisePropertyChanged(() => RunState);
            RaisePropertyChanged(() => ExitCode);
            RaisePropertyChanged(() => ErrorDescription);
            RaisePropertyChanged(() => ErrorExists);
        }

        private bool _disposed;
        private bool _isServiceMode;

        /// <summary>
        /// Disposes owned trays once. Setting Model to null afterwards re-raises every dependent
        /// property, and the commands then report they cannot execute.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    if(this.TraysInRun != null)
                    {
                        foreach (var tray in this.TraysInRun)
                        {
                            tray?.Dispose();
                        }

                        this.TraysInRun.Clear();
                    }

                    this.TraysInRun = null;
                    this.Model = null;
                }

                this._disposed = true;
            }

            base.Dispose(disposing);
        }

        public Block ToFlowDocumentBlock()
        {
            // The report header always reads "Immobilization - Run properties", whatever the run
            // type. RunPath is evaluated here, so printing throws if the run's folder is not
            // found.
            return PrintFactory.BuildRunInformationBlock(new RunInformationData 
            { 
                ReportHeader = "Immobilization - Run properties", 
                RunNameHeader = this.RunNameHeader,
                RunPathHeader = this.RunPathHeader, 
                RunStateHeader = this.RunStateHeader, 
                ExitCodeHeader = this.ExitCodeHeader, 
                ErrorDescriptionHeader = this.ErrorDescriptionHeader, 
                RunStartDateHeader = this.RunStartDateHeader, 
                RunStopDateHeader = this.RunStopDateHeader, 
                RunByUserNameHeader = this.RunByUserNameHeader, 
                RunByUserIdHeader = this.RunByUserIdHeader, 
                InstrumentIdHeader = this.InstrumentIdHeader, 
                ChipNameHeader = this.ChipNameHeader, 
                MethodNameHeader = this.MethodNameHeader, 
                PublishedNameHeader = this.PublishedNameHeader, 
                PublishedVersionHeader = this.PublishedVersionHeader,
                ProductNameHeader = this.ProductNameHeader, 
                SoftwareVersionHeader = this.SoftwareVersionHeader, 

                RunName = this.RunName, 
                RunPath = this.RunPath, 
                RunState = this.RunState, 
                ErrorExists = this.ErrorExists, 
                ExitCode = this.ExitCode, 
                ErrorDescription = this.ErrorDescription, 
                RunStartDate = this.RunStartDate, 
                RunStopDate = this.RunStopDate, 
                RunByUserName = this.RunByUserName, 
                RunByUserId = this.RunByUserId, 
                InstrumentId = this.InstrumentId, 
                ChipName = this.ChipName, 
                IsPublished = this.IsPublished,
                MethodName = this.MethodName,
                PublishedName = this.PublishedName,
                PublishedVersion = this.PublishedVersion,
                ProductName = this.ProductName, 
                SoftwareVersion = this.SoftwareVersion 
            });
        }

        /// <summary>
        /// Printing uses ToFlowDocumentBlock directly, with no prior render pass.
        /// </summary>
        public bool IsRenderBeforePrintNeeded { get { return false; } }

        public bool IsShowCommandSequenceSupported { get; }
    }
}
