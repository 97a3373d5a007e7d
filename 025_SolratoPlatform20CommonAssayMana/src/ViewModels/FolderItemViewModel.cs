/*
 * Wraps one browse-data item (run, method, evaluation, procedure and so on) as a view model for
 * folder grids, info panels and save/open dialogs. Callers build it only through the static
 * factories, which pick the info-panel settings and the owner callbacks. Most display properties
 * read straight from the wrapped item, and Name writes back to it. The owner gets involved through
 * three optional callbacks: the edit callback approves description changes, the deselect callback
 * hears about pin changes, and the move callback answers and performs reordering. After
 * reordering, the owner must call RefreshCanMoveState so the move menu items update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class FolderItemViewModel : ValidatingViewModel
    {
        public const string RunDescriptionNotEditableRunNotDoneMessage = "Description cannot be changed during ongoing run";
        public const string DescriptionNotEditableGxpAdministratorMessage = "Description cannot be changed by a GxP Administrator";
        private readonly IFolderItemEditCallback _editCallback;
        private string _folderPath;
        private string _description;
        private string _versionComment;
        private readonly bool _descriptionCanBeEdited;
        private readonly string _editButtonLockedTooltip;
        private bool _isDescriptionReadOnly;
        private string _hardType;
        private bool _isPinned;
        private bool _isServiceMode;

        /// <summary>
        /// Only this factory passes move and deselect callbacks, so only items built here can
        /// report CanMoveUp, CanMoveDown or CanDeselect as true.
        /// </summary>
        public static FolderItemViewModel CreateFolderItemViewModelForMultiItemInfoPanelWithPinsAndDynamicDescriptionEdit(IBrowseDataItem browseDataItem, string folderPath,
            InfoPanelItemSettings infoPanelItemSettings, IFolderItemMoveOrderCallback moveOrderCallback, IFolderItemDeselectCallback deselectCallback,
            bool descriptionCanBeEdited, string editButtonLockedTooltip, IFolderItemEditCallback editCallback)
        {
            return new FolderItemViewModel(browseDataItem, folderPath, infoPanelItemSettings, moveOrderCallback, deselectCallback, descriptionCanBeEdited,
                editButtonLockedTooltip, editCallback);
        }

        public static FolderItemViewModel CreateFolderItemViewModelForSingleItemInfoPanelWithPinsAndDynamicDescriptionEdit(IBrowseDataItem browseDataItem,
            string folderPath, bool descriptionCanBeEdited, string editButtonLockedTooltip, IFolderItemEditCallback editCallback)
        {
            // The two flags are passed in the same order as in the other factories, and here only
            // the first is true.
            var infoPanelItemSettings = new InfoPanelItemSettings(true, false);
            return new FolderItemViewModel(browseDataItem, folderPath, infoPanelItemSettings, null, null, descriptionCanBeEdited, editButtonLockedTooltip,
                editCallback);
        }


        public static FolderItemViewModel CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEdit(IBrowseDataItem browseDataItem,
            string folderPath, bool descriptionCanBeEdited, string editButtonLockedTooltip, IFolderItemEditCallback editCallback)
        {
            var infoPanelItemSettings = new InfoPanelItemSettings(false, false);
            return new FolderItemViewModel(browseDataItem, folderPath, infoPanelItemSettings, null, null, descriptionCanBeEdited, editButtonLockedTooltip,
                editCallback);
        }

        /// <summary>
        /// Same as the dynamic-edit factory above, except that the caller decides the second
        /// info-panel flag through showVersionComment.
        /// </summary>
        public static FolderItemViewModel CreateFolderItemViewModelForSingleItemInfoPanelAndDynamicDescriptionEditAndVersionComment(
            IBrowseDataItem browseDataItem, string folderPath, bool descriptionCanBeEdited, bool showVersionComment, string editButtonLockedTooltip,
            IFolderItemEditCallback editCallback)
        {
            var infoPanelItemSettings = new InfoPanelItemSettings(false, showVersionComment);
            return new FolderItemViewModel(browseDataItem, folderPath, infoPanelItemSettings, null, null, descriptionCanBeEdited, editButtonLockedTooltip,
                editCallback);
        }

        /// <summary>
        /// Description editing is always allowed, and a null tooltip falls back to the
        /// constructor's default text.
        /// </summary>
        public static FolderItemViewModel CreateFolderItemViewModelForSingleItemInfoPanelAndDescriptionEdit(IBrowseDataItem browseDataItem, string folderPath, IFolderItemEditCallback editCallback)
        {
            var infoPanelItemSettings = new InfoPanelItemSettings(false, false);
            return new FolderItemViewModel(browseDataItem, folderPath, infoPanelItemSettings, null, null, true, null, editCallback);
        }

        public static FolderItemViewModel CreateFolderItemViewModelForSaveOpenDialog(IBrowseDataItem browseDataItem, string folderPath)
        {
            var infoPanelItemSettings = new InfoPanelItemSettings(false, false);
            // No edit callback is given, so a description typed in edit mode is kept locally and
            // never sent anywhere.
            return new FolderItemViewModel(browseDataItem, folderPath, infoPanelItemSettings, null, null, true, null, null);
        }

        private FolderItemViewModel(IBrowseDataItem browseDataItem, string folderPath, InfoPanelItemSettings infoPanelItemSettings,
            IFolderItemMoveOrderCallback moveOrderCallback, IFolderItemDeselectCallback deselectCallback, bool descriptionCanBeEdited,
            string editButtonLockedTooltip, IFolderItemEditCallback editCallback)
        {
            // This must be assigned first, because the Name, Type and InfoPanelTitle lines below
            // read through it.
            BrowseDataItem = browseDataItem;

            // The getter already returns this value, so the setter exits early and raises no
            // change notifications.
            Name = browseDataItem.Name;
            // This runs before _editCallback is assigned, so loading the stored description never
            // calls UpdateDescription, even though edit mode reads as on while the flags are still
            // at their defaults.
            Description = browseDataItem.Description;
            VersionComment = browseDataItem.Comment;

            _folderPath = folderPath;

            // This is fixed at construction from TypeDisplayString, since _hardType is still null,
            // so a later SetHardType does not change the title.
            InfoPanelTitle = Type + " details";
            InfoPanelItemSettings = infoPanelItemSettings;

            MoveOrderCallback = moveOrderCallback;
            MoveUpCommand = new DelegateCommand(RaiseMoveUpRequested);
            MoveDownCommand = new DelegateCommand(RaiseMoveDownRequested);

            DeselectCallback = deselectCallback;
            DeselectCommand = new DelegateCommand(Deselect);

            // This starts the item read-only. The later assignment of descriptionCanBeEdited only
            // decides whether the command can toggle this mode.
            IsEditDescriptionMode = false;
            _descriptionCanBeEdited = descriptionCanBeEdited;
            _editButtonLockedTooltip = editButtonLockedTooltip ?? "Cannot edit the description of this item";
            _editCallback = editCallback;
            // The lambda captures the constructor argument, so whether the command can execute
            // never changes for this instance.
            EditDescriptionCommand = new DelegateCommand(EditDescription, () => descriptionCanBeEdited);

            // Starts empty and is filled through AddAction.
            Actions = new List<ActionViewModel>();
        }

        ///<summary>Keeps the DeselectCommand menu item present, will not send unpins request to owner (FolderViewModel)</summary>
        public IFolderItemDeselectCallback DeselectCallback { get; set; }

        /// <summary>Keeps the move up and down menu items present but context specific. This will not move the item, move has to be handled by the owner</summary>
        public IFolderItemMoveOrderCallback MoveOrderCallback { get; set; }

        public string InfoPanelTitle { get; set; }

        public InfoPanelItemSettings InfoPanelItemSettings { get; }

        public IBrowseDataItem BrowseDataItem { get; }

        public bool IsRunDataItem => BrowseDataItem is RunBrowseData;

        public bool IsRunMethodDataItem => BrowseDataItem is RunMethodBrowseData;

        public bool IsEvaluationDataItem => BrowseDataItem is EvaluationBrowseData;

        public bool IsEvaluationMethodDataItem => BrowseDataItem is EvaluationMethodBrowseData;

        public bool IsPublishedProcedureDataItem => BrowseDataItem is PublishedProcedureBrowseData;

        public Guid Id => BrowseDataItem.Id;

        public Guid FolderId => BrowseDataItem.FolderId;

        public string Name
        {
            get => BrowseDataItem.Name;

            // A null value is ignored. A name that differs only in leading spaces is stored
            // trimmed, so "  Run1" becomes "Run1".
            set
            {
                if (Name == value) return;
                if (value == null) return;

                // When the wrapped item has no name yet, the value is stored without raising Name
                // or FullPath notifications.
                var initialization = Name == null;

                // Trim all spaces from left...
                if (!string.IsNullOrEmpty(value)) value = value.TrimStart();

                BrowseDataItem.Name = value;
                if (!initialization)
                {
                    RaisePropertyChanged(() => Name);
                    RaisePropertyChanged(() => FullPath);
                }
            }
        }

        public string FolderPath
        {
            get => _folderPath;
            set
            {
                // A null value is stored as "", so FullPath never starts with the text "null". The
                // constructor bypasses this and may keep a null path.
                if (string.Equals(_folderPath, value)) return;

                _folderPath = value ?? "";

                RaisePropertyChanged(() => FullPath);
            }
        }

        /// <summary>
        /// Joins the path and name with a backslash, so FolderPath "Assays\Runs" and Name "R1" give
        /// "Assays\Runs\R1".
        /// </summary>
        public string FullPath => FolderPath + "\\" + Name;

        public string Description
        {
            get => _description;
            // This is only stored locally, in _description, and is never written to
            // BrowseDataItem.
            set
            {
                if (_description != value)
                {
                    BusyMouseCursor.Show();
                    var orgDescription = _description;
                    _description = value;
                    // In edit mode the owner's UpdateDescription decides whether the change holds.
                    // If it returns false, the old text is restored but the notification still
                    // fires, so the bound view shows the old text again.
                    if (IsEditDescriptionMode)
                    {
                        if (_editCallback != null)
                        {
                            if (!_editCallback.UpdateDescription(this, _description))
                            {
                                _description = orgDescription;
                            }
                        }
                    }

                    RaisePropertyChanged(() => Description);
                    // Any real change, whether accepted or not, ends edit mode, so each edit needs
                    // a new EditDescriptionCommand execution.
                    IsEditDescriptionMode = false;
                    RaisePropertyChanged(() => IsEditDescriptionMode);
                }
            }
        }

        public string VersionComment
        {
            get => _versionComment;
            set
            {
                _versionComment = value;
                RaisePropertyChanged(() => VersionComment);
            }
        }

        /// <summary>
        /// This is an inverted view of IsDescriptionReadOnly, so both names share the single
        /// _isDescriptionReadOnly field and its change notification.
        /// </summary>
        private bool IsEditDescriptionMode
        {
            get => !IsDescriptionReadOnly;
            set => IsDescriptionReadOnly = !value;
        }

        public bool IsDescriptionReadOnly
        {
            get => _isDescriptionReadOnly;
            set
            {
                if (_isDescriptionReadOnly == value) return;
                _isDescriptionReadOnly = value;
                RaisePropertyChanged(() => IsDescriptionReadOnly);
            }
        }

        public string EditDescriptionTooltip
        {
            get
            {
                if (_descriptionCanBeEdited) return "Edit description";
                return _editButtonLockedTooltip;
            }
        }

        /// <summary>
        /// Use the IsDescriptionReadOnly flag to check if you can edit or not
        /// </summary>
        private void EditDescription()
        {
            // This repeats the command's own CanExecute check, so direct calls cannot enter edit
            // mode either. Each allowed call toggles the mode.
            if (!_descriptionCanBeEdited) return;
            IsEditDescriptionMode = !IsEditDescriptionMode;
        }

        public DateTime CreatedDate => BrowseDataItem.CreatedDate.LocalDateTime;

        /// <summary>
        /// Items that were never modified show their creation time instead of a blank.
        /// </summary>
        public DateTime ModifiedDate => BrowseDataItem.ModifiedDate?.LocalDateTime ?? BrowseDataItem.CreatedDate.LocalDateTime;

        public string CreatedByUser => BrowseDataItem.CreatedByUserName;

        public string ModifiedByUser => BrowseDataItem.ModifiedByUserName;

        public string SoftwareName => BrowseDataItem.SoftwareName;

        public string SoftwareVersion => BrowseDataItem.SoftwareVersion;

        /// <summary>
        /// A value set through SetHardType takes priority over the item's own type text in the Type
        /// column.
        /// </summary>
        public string Type => _hardType ?? BrowseDataItem.TypeDisplayString;

        public void SetHardType(string hardType)
        {
            _hardType = hardType;
        }

        public string Status
        {
            get
            {
                if (BrowseDataItem is RunBrowseData runItem) return runItem.RunState;
                // Runs report their state string. Run methods with no state give "", while every
                // other item type gives null.
                if (BrowseDataItem is RunMethodBrowseData methodItem) return methodItem.State?.ToString() ?? string.Empty;
                return null;
            }
        }

        public int? EvaluationVersion
        {
            get
            {
                if (BrowseDataItem is EvaluationBrowseData evaluationItem) return evaluationItem.EvaluationVersion;
                return null;
            }
        }

        /// <summary>
        /// Unlike the other type-specific properties this is not nullable, so 0 stands for "none":
        /// non-run and non-procedure items, and procedures without a version, all give 0.
        /// </summary>
        public int PublishedProcedureVersion
        {
            get
            {
                if (BrowseDataItem is RunBrowseData runItem) return runItem.PublishedProcedureVersion;
                if (BrowseDataItem is PublishedProcedureBrowseData publishedProcedure)
                {
                    if (publishedProcedure.PublishedProcedureVersion != null) return (int)publishedProcedure.PublishedProcedureVersion;
                }

                return 0;
            }
        }

        public string InstrumentTypeDisplayString => InstrumentType?.ToDisplayString() ?? string.Empty;

        public InstrumentType? InstrumentType
        {
            get
            {
                if (BrowseDataItem is RunBrowseData runItem) return runItem.InstrumentType;

                return null;
            }
        }

        public string InstrumentIdDisplayString => InstrumentId?.ToString(CultureInfo.CurrentCulture) ?? string.Empty;

        public int? InstrumentId
        {
            get
            {
                if (BrowseDataItem is RunBrowseData runItem) return runItem.InstrumentId;

                return null;
            }
        }

        public DateTime? EffectiveDate
        {
            get
            {
                if (BrowseDataItem is PublishedProcedureBrowseData publishedProcedure) return publishedProcedure.EffectiveDate?.LocalDateTime;
                return null;
            }
        }

        public List<ActionViewModel> Actions { get; }

        public bool IsPinned
        {
            get => _isPinned;
            set
            {
                if (_isPinned == value) return;
                _isPinned = value;
                // Only real changes reach the owner. Deselect sets this to false, so unpinning
                // also goes through this notification.
                DeselectCallback?.IsPinnedChanged(this);
            }
        }

        public bool CanMoveUp
        {
            get
            {
                // Without a move callback (every factory except the multi-item one), both move
                // directions read as unavailable.
                if (MoveOrderCallback == null) return false;
                return MoveOrderCallback.CanMoveUp(this);
            }
        }

        public bool CanMoveDown
        {
            get
            {
                if (MoveOrderCallback == null) return false;
                return MoveOrderCallback.CanMoveDown(this);
            }
        }

        public bool CanDeselect => DeselectCallback != null;

        public bool IsServiceMode
        {
            get => _isServiceMode;
            set
            {
                // When the mode changes, every ServiceActionViewModel already in Actions is shown
                // or hidden to match. Actions added afterwards are left as they are until the next
                // change.
                if (_isServiceMode == value) return;

                _isServiceMode = value;
                foreach (var action in Actions)
                {
                    if (action is ServiceActionViewModel service) service.IsVisible = _isServiceMode;
                }
            }
        }

        public void AddAction(ActionViewModel actionViewModel)
        {
            // Actions keeps the same list instance, so the notification is what tells bindings to
            // re-read it.
            Actions.Add(actionViewModel);
            RaisePropertyChanged(() => Actions);
        }

        public ICommand MoveUpCommand { get; }

        public ICommand MoveDownCommand { get; }

        public DelegateCommand DeselectCommand { get; }

        public DelegateCommand EditDescriptionCommand { get; }

        /// <summary>
        /// These properties are computed by the owner, so the owner calls this after a reorder to
        /// make bindings ask again.
        /// </summary>
        public void RefreshCanMoveState()
        {
            RaisePropertyChanged(() => CanMoveUp);
            RaisePropertyChanged(() => CanMoveDown);
        }

        /// <summary>
        /// The item only reports the request. The owner decides whether and how to move it.
        /// </summary>
        private void RaiseMoveUpRequested() => MoveOrderCallback?.MoveUpRequested(this);

        private void RaiseMoveDownRequested() => MoveOrderCallback?.MoveDownRequested(this);

        private void Deselect() => IsPinned = false;
    }
}
