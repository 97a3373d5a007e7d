/*
 * Backs the dialog that creates or revises a published procedure by editing the
 * PublishedProcedureViewModel it is given. The edit constructor seeds that procedure from its last
 * published version, which it reads through the callback's PublishedProcedureService, and the add
 * constructor chains to it with a fresh procedure. The user picks a run method or an evaluation
 * method in a BrowseMethodViewModel, which reports back through SelectedFolderChanged. Each choice
 * replaces the carried-over version with a template loaded by id. Save is enabled only once name,
 * method, comment and password are present, and it calls the callback's SaveAdd only after the
 * current Windows user is authenticated with that password.
 */
namespace Solrato.Platform20.Common.GxP.ViewModels
{
    using System;
    using System.Linq;
    using System.Security;
    using Solrato.Platform20.Common.AssayManagement.Business;
    using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.DialogService;
    using Solrato.Platform20.Common.Services;
    using Solrato.Platform20.Common.SecurityManagement;
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.DAL.Data.Service;
    using Solrato.Platform20.DAL.Entity.Models;

    public class AddEditPublishedProcedureViewModel : ValidationBase, ISelectedFolderChangedHandler
    {
        #region READONLY_FIELDS (ALPHABETICAL ORDER)

        private readonly AssayManager _assayManager;

        /// <summary>
        /// Supplies the cancel and save actions and the service used to read the last published
        /// version.
        /// </summary>
        private readonly IAddPublishedProcedureViewModel _callback;

        private readonly IDialogService _dialogService;

        private readonly IProgressService _progressService;

        /// <summary>
        /// Session info whose database connection string is used for each template lookup in
        /// SelectedFolderChanged.
        /// </summary>
        private readonly SolratoSessionInfo _securityHandler;

        #endregion READONLY_FIELDS (ALPHABETICAL ORDER)

        #region FIELDS (ALPHABETICAL ORDER)

        /// <summary>
        /// The browse panel currently shown; each browse command disposes it and creates a new one.
        /// </summary>
        private BrowseMethodViewModel _browseViewModel;

        private bool _disposed;

        /// <summary>
        /// Entered password; IsSaveOk checks only its length, and CheckPassword hands it to Windows
        /// authentication.
        /// </summary>
        private SecureString _password;

        #endregion FIELDS (ALPHABETICAL ORDER)

        #region PUBLIC PROPERTIES (ALPHABETICAL ORDER)

        public PublishedProcedureViewModel NewPublishedProcedure { get; set; }

        public string Name
        {
            get => this.NewPublishedProcedure.Name;
            // Name is required for Save, so each change re-evaluates the Save command's
            // CanExecute.
            set
            {
                this.NewPublishedProcedure.Name = value;
                this.SaveCommand.RaiseCanExecuteChanged();
            }
        }

        public string Description
        {
            get => this.NewPublishedProcedure?.Description;
            set
            {
                // Writes are dropped while no procedure is attached.
                if (this.NewPublishedProcedure == null)
                {
                    return;
                }

                this.NewPublishedProcedure.Description = value;
                this.SaveCommand.RaiseCanExecuteChanged();
            }
        }

        public MethodTemplateVersionMapper MethodTemplateVersionMapper { get; set; }

        public EvaluationTemplateVersionMapper EvaluationTemplateVersionMapper { get; set; }

        public string MethodTemplateName
        {
            get
            {
                // A version carried over from the last revision takes priority over the mapper's
                // name; picking a new method nulls that version, so the picked template's name
                // shows instead.
                if (this.NewPublishedProcedure.MethodTemplateVersion != null)
                {
                    return "[Method from last revision]";
                }
                return this.MethodTemplateVersionMapper?.Name ?? "Select method";
            }
        }

        public string EvaluationTemplateName
        {
            get
            {
                if (this.NewPublishedProcedure.EvaluationTemplateVersion != null)
                {
                    return "[Method from last revision]";
                }
                return this.EvaluationTemplateVersionMapper?.Name ?? "Select method";
            }
        }


        public DateTime EffectiveDate
        {
            get => this.NewPublishedProcedure.EffectiveDate;
            set
            {
                // Setting the same date returns early, with no validation and no change
                // notification.
                if (this.NewPublishedProcedure.EffectiveDate.CompareTo(value) == 0)
                {
                    return;
                }

                // A past date is stored but flagged, e.g. with today the 10th, setting the 9th
                // adds the error and the value is still saved; setting the 10th clears it.
                if (value.CompareTo(DateTime.Now.Date) < 0)
                {
                    this.AddValidationError(() => this.EffectiveDate, "Date cannot be set before current date.");
                }
                else
                {
                    // Clear old errors
                    this.CleanAndRaisePropertyErrors(() => this.EffectiveDate);
                }

                this.NewPublishedProcedure.EffectiveDate = value;
                this.RaisePropertyChanged(() => this.EffectiveDate);
            }
        }

        public DelegateCommand CancelCommand { get; set; }

        public DelegateCommand SaveCommand { get; set; }

        public DelegateCommand BrowseRunMethodCommand { get; set; }

        public DelegateCommand BrowseEvaluationMethodCommand { get; set; }

        public string Comment
        {
            get => this.NewPublishedProcedure.Comment;
            set
            {
                this.NewPublishedProcedure.Comment = value;
                this.SaveCommand.RaiseCanExecuteChanged();
            }
        }

        public SecureString Password
        {
            get => this._password;
            set
            {
                this._password = value;
                this.SaveCommand.RaiseCanExecuteChanged();
            }
        }

        public BrowseMethodViewModel BrowseViewModel
        {
            get => this._browseViewModel;
            set
            {
                if (this._browseViewModel == value)
                {
                    return;
                }

                this._browseViewModel = value;
                this.RaisePropertyChanged(() => this.BrowseViewModel);
                this.RaisePropertyChanged(() => this.ActiveBrowse);
            }
        }

        /// <summary>
        /// Lets the view tell which kind of browse is open; it is re-raised whenever
        /// BrowseViewModel is replaced.
        /// </summary>
        public BrowseMethodType ActiveBrowse => this.BrowseViewModel.TypeOfOpenDialog;

        public bool IsAddMode { get; set; }

        /// <summary>
        /// IsAddMode is set after the chained constructor runs, so this reads false during
        /// construction in both modes.
        /// </summary>
        public string AddEditProcedureTitle
        {
            get
            {
                if (this.IsAddMode == false)
                {
                    return "Revise regulated procedure";
                }
                return "New regulated procedure";
            }
        }

        public string SaveToolTip
        {
            get
            {
                if (!this.IsSaveOk())
                {
                    return "Make sure that procedure name, run method, comment and password has been entered";
                }
                return "Save procedure";
            }
        }

        public DelegateCommand ClearEvaluationMethodCommand { get; set; }
        #endregion PUBLIC PROPERTIES (ALPHABETICAL ORDER)

        #region CONSTRUCTORS (ALPHABETICAL ORDER)

        public AddEditPublishedProcedureViewModel(
            AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo securityHandler,
            PublishedProcedureViewModel existingPublishedProcedureViewModel,
            IAddPublishedProcedureViewModel callback)
        {
            this._assayManager = assayManager;
            this._dialogService = dialogService;
            this._progressService = progressService;
            this._securityHandler = securityHandler;
            this._callback = callback;
            this.IsAddMode = false;

            // The browse panel starts on run methods, and passes this view model as the handler
            // for selection changes.
            this.BrowseViewModel = new BrowseMethodViewModel(
                assayManager,
                dialogService,
                progressService,
                securityHandler,
                BrowseMethodType.Method,
                this);

            this.CancelCommand = new DelegateCommand(callback.CancelAdd);
            // Commands must exist before the Password and Comment setters below run, because those
            // setters call SaveCommand.RaiseCanExecuteChanged.
            this.SaveCommand = new DelegateCommand(this.Save, this.IsSaveOk);

            this.BrowseRunMethodCommand = new DelegateCommand(this.BrowseRunMethod);
            this.BrowseEvaluationMethodCommand = new DelegateCommand(this.BrowseEvaluationMethod);
            this.ClearEvaluationMethodCommand = new DelegateCommand(this.ClearEvaluationMethod, this.IsClearEvaluationMethodOk);

            this.NewPublishedProcedure = existingPublishedProcedureViewModel;
            // A revision starts as neither withdrawn nor pending, whatever state the procedure
            // had.
            this.NewPublishedProcedure.IsWithdrawn = false;
            this.NewPublishedProcedure.HasPending = false;

            // The null-conditional chain leaves publishedVersion null when there is no model or no
            // published versions, so no service call is made and no method version is carried
            // over.
            var lastRevision = existingPublishedProcedureViewModel?.PublishedProcedureModel;

            // LastOrDefault takes the final entry in list order as the latest published version.
            var lastPublishedVersion = lastRevision?.PublishedVersions.LastOrDefault();

            var publishedVersion = lastRevision != null && lastPublishedVersion != null ? this._callback.PublishedProcedureService.GetPublishedVersion(lastRevision.PublishedProcedureId, lastPublishedVersion.VersionNumber) : null;
            this.NewPublishedProcedure.MethodTemplateVersion = publishedVersion?.MethodTemplateVersion;

            // The method mapper is always created, even with a null version, while the evaluation
            // mapper below is only created when the last version had an evaluation method.
            this.MethodTemplateVersionMapper = new MethodTemplateVersionMapper(null, publishedVersion?.MethodTemplateVersion);
            if (publishedVersion?.EvaluationTemplateVersion != null)
            {
                this.EvaluationTemplateVersionMapper = new EvaluationTemplateVersionMapper(null, publishedVersion?.EvaluationTemplateVersion);
                this.NewPublishedProcedure.EvaluationTemplateVersion = publishedVersion.EvaluationTemplateVersion;
            }

            this.Password = new SecureString();
            this.Password.Clear();

            this.Comment = null;
            // Today's date passes the not-in-the-past check, so this leaves no validation error.
            this.EffectiveDate = DateTime.Now.Date;
        }

        /// <summary>
        /// Enables clearing when either a carried-over evaluation version or a newly picked
        /// evaluation template is set.
        /// </summary>
        private bool IsClearEvaluationMethodOk()
        {
            return this.NewPublishedProcedure.EvaluationTemplateVersion != null || this.NewPublishedProcedure.EvaluationTemplate != null;
        }

        /// <summary>
        /// Clearing both fields makes EvaluationTemplateName fall back to "Select method"; IsSaveOk
        /// does not require an evaluation method, so Save stays enabled.
        /// </summary>
        private void ClearEvaluationMethod()
        {
            this.NewPublishedProcedure.EvaluationTemplate = null;
            this.NewPublishedProcedure.EvaluationTemplateVersion = null;
            this.EvaluationTemplateVersionMapper = null;
            this.RaisePropertyChanged(() => this.EvaluationTemplateName);
            this.ClearEvaluationMethodCommand.RaiseCanExecuteChanged();
        }

        public AddEditPublishedProcedureViewModel(
            AssayManager assayManager,
            IDialogService dialogService,
            IProgressService progressService,
            SolratoSessionInfo securityHandler,
            IAddPublishedProcedureViewModel callback)
            : this(assayManager, dialogService, progressService, securityHandler,
                  new PublishedProcedureViewModel(), callback)
        {
            // Add mode wraps a new, empty procedure; only the title text depends on this flag.
            this.IsAddMode = true;
        }

        #endregion CONSTRUCTORS (ALPHABETICAL ORDER)

        #region PRIVATE METHODS (ALPHABETICAL ORDER)

        /// <summary>
        /// Either a newly picked method template or one carried from the last revision satisfies
        /// the method requirement; the name, the password and the comment must then all be
        /// non-empty.
        /// </summary>
        private bool IsSaveOk()
        {
            if (this.NewPublishedProcedure.MethodTemplate != null
                || this.NewPublishedProcedure.MethodTemplateVersion != null)
            {
                if (!string.IsNullOrEmpty(this.NewPublishedProcedure.Name)
                    && this._password.Length > 0)
                {
                    return !string.IsNullOrEmpty(this.Comment);
                }
            }
            return false;
        }

        private bool CheckPassword()
        {
            // An empty password fails at once, without calling the authentication routine or
            // showing the busy cursor.
            if (this._password == null || this._password.Length == 0)
            {
                return false;
            }

            // The busy cursor is shown before authentication because that call can block while it
            // checks the credentials.
            BusyMouseCursor.Show();
            return WindowsImpersonation.AuthenticateCurrentUser(
                this.Password, new NativeFunctionsWrapper(), this._dialogService);
        }

        protected virtual void Save()
        {
            // The save action is reached only after authentication succeeds; a failed check simply
            // leaves the dialog open.
            if (!this.CheckPassword())
            {
                return;
            }
            
            this._callback.SaveAdd();
        }

        private void BrowseRunMethod()
        {
            // The old panel is disposed before it is replaced; the setter then raises
            // BrowseViewModel and ActiveBrowse so the view switches to the new panel.
            this.BrowseViewModel?.Dispose();
            this.BrowseViewModel = new BrowseMethodViewModel(
                this._assayManager,
                this._dialogService,
                this._progressService,
                this._securityHandler,
                BrowseMethodType.Method,
                this);
        }

        private void BrowseEvaluationMethod()
        {
            this.BrowseViewModel?.Dispose();
            // Same swap as BrowseRunMethod, but the new panel is opened for evaluation methods.
            this.BrowseViewModel = new BrowseMethodViewModel(
                this._assayManager,
                this._dialogService,
                this._progressService,
                this._securityHandler,
                BrowseMethodType.EvaluationMethod,
                this);
        }

        /// <summary>
        /// Called back by the browse panel when its selection changes; it does nothing while no
        /// folder item is selected.
        /// </summary>
        public void SelectedFolderChanged()
        {
            if (this.BrowseViewModel?.SelectedFolderItem == null)
            {
                return;
            }

            if (this.BrowseViewModel.TypeOfOpenDialog == BrowseMethodType.Method)
            {
                // A short-lived service on the session's connection string loads the template by
                // the selected item's id and is disposed right after.
                using (PublishedProcedureService procedureService = new PublishedProcedureService(this._securityHandler.Database.ConnectionString))
                {
                    this.NewPublishedProcedure.MethodTemplate = procedureService.GetMethodTemplate(this.BrowseViewModel.SelectedFolderItem.Id);
                    // The carried-over version is dropped so the newly picked template replaces
                    // it, both in the mapper and in MethodTemplateName.
                    this.NewPublishedProcedure.MethodTemplateVersion = null;
                    this.MethodTemplateVersionMapper = new MethodTemplateVersionMapper(
                        this.NewPublishedProcedure.MethodTemplate,
                        this.NewPublishedProcedure.MethodTemplateVersion);
                }

                this.RaisePropertyChanged(() => this.MethodTemplateName);
            }
            else if (this.BrowseViewModel.TypeOfOpenDialog == BrowseMethodType.EvaluationMethod)
            {
                using (PublishedProcedureService procedureService = new PublishedProcedureService(this._securityHandler.Database.ConnectionString))
                {
                    this.NewPublishedProcedure.EvaluationTemplate = procedureService.GetEvaluationTemplate(this.BrowseViewModel.SelectedFolderItem.Id);
                    this.NewPublishedProcedure.EvaluationTemplateVersion = null;
                    this.EvaluationTemplateVersionMapper = new EvaluationTemplateVersionMapper(
                        this.NewPublishedProcedure.EvaluationTemplate,
                        this.NewPublishedProcedure.EvaluationTemplateVersion);
                }

                this.RaisePropertyChanged(() => this.EvaluationTemplateName);
                // A picked evaluation template makes clearing possible, so the Clear command's
                // state is refreshed.
                this.ClearEvaluationMethodCommand.RaiseCanExecuteChanged();
            }

            // Picking a run method can satisfy the last requirement for Save, so its CanExecute is
            // re-evaluated for either branch.
            this.SaveCommand.RaiseCanExecuteChanged();
        }

        #endregion PRIVATE METHODS (ALPHABETICAL ORDER)

        #region PROTECTED METHODS (ALPHABETICAL ORDER)

        protected override void Dispose(bool disposing)
        {
            // The flag keeps the browse panel from being disposed twice; the base Dispose is still
            // called on every call.
            if (!this._disposed)
            {
                if (disposing)
                {
                    this.BrowseViewModel?.Dispose();
                }

                this._disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion PROTECTED METHODS (ALPHABETICAL ORDER)
    }
}
