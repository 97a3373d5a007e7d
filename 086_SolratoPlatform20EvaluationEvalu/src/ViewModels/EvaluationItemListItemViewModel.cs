/*
 * Wraps one evaluation item as an entry in the evaluation item list. It pairs the item's model
 * with its view model and tracks which entry is active. Renaming edits a validated Name; ending a
 * rename either commits the trimmed name to the model, with a log and audit trail entry, or shows
 * the errors and keeps the rename open. Activating an entry asks the owning evaluation view model
 * to clear the others first, then reports the change through a callback that must be set
 * beforehand. The model's pending-result event keeps a local flag in sync, and disposal detaches
 * from the model and raises Removing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
	public class EvaluationItemListItemViewModel : ValidationBase, IItemsControlDropTargetViewModel
	{
		private readonly ILogger _logger;
	    private readonly IAuditTrailLogger _auditTrailLogger;
	    private readonly IDialogService _dialogService;
	    /// <summary>
	    /// Not readonly because Dispose clears it; IsButtonActive uses it to clear the other
	    /// entries on activation.
	    /// </summary>
	    private EvaluationViewModel _evaluationViewModel;
	    private readonly IProgressService _progressService;
	    private readonly ValidationEvaluationItemName _validationEvaluationItemName;
	    private bool _disposed;

	    private bool _isShownInOwnWindow;

        private string _name;
		private bool _renaming;
		private bool _isButtonActive;
	    /// <summary>
	    /// Set through SetActiveChangedCallback, not the constructor, and cleared by Dispose;
	    /// IsButtonActive calls it on every change, so it must be set before the first activation
	    /// or deactivation.
	    /// </summary>
	    private IEvaluationListItemActiveChangedCallback _activeChangeCallback;
	    private bool _hasPendingResultUpdates;

        public event EventHandler Removing;
        public event EventHandler Clone;
	    public event EventHandler OpenInWindow;

        public EvaluationItemModel EvaluationItemModel { get; }
	    public EvaluationItemViewModel EvaluationItemViewModel { get; private set; }

		public string Name
		{
			get => _name;
			// Each candidate value goes, together with the model, to the injected name validator;
			// the Renaming setter later checks HasErrors to decide whether to commit.
			set =>
				SetViewModelStringProperty(value, out _name, () => Name, v => { _name = value; },
					v => _validationEvaluationItemName.Validate(EvaluationItemModel, v), true, true);
		}

        public bool Renaming
		{
			get => _renaming;
		    set
		    {
		        if (Equals(value, _renaming))
		            return;

		        // Setting true only opens editing; only the change to false tries to commit the
		        // name.
		        var stillRenaming = value;
		        if (value == false)
		        {
		            if (!HasErrors)
		            {
		                AssignEvaluationItemName();
		            }
		            else
		            {
		                ShowNameErrorMessageBox();
		                stillRenaming = true;
		            }
		            
		            // Raised on both paths so the view shows either the trimmed committed name or
		            // the rejected text.
		            RaisePropertyChanged(() => Name);
		        }
		        // The value is stored first and then overwritten by stillRenaming, so listeners see Renaming
		        // go false and back to true when the name was rejected.
		        SetAndRaise(value, () => Renaming, ref _renaming);

                // Trace for a rejected name: Renaming is true and is set to false while errors
                // exist, so stillRenaming is true. The field is stored as false, then this call
                // re-enters with true. That call skips the commit branch and stores true, and its
                // own nested call stops at the Equals guard.
                Renaming = stillRenaming;
		    }
		}

        protected override string CreateStringValidationErrorMessageFromValidationResult(
			StringValidationResult validationResult)
		{
			return ValidationEvaluationItemName.CreateEvaluationItemNameValidationErrorMessage(_name, validationResult);
		}

		private void AssignEvaluationItemName()
		{
			// Surrounding whitespace is dropped before comparing, so ' Run 1 ' matches a model
			// named 'Run 1' and nothing is logged or assigned.
			_name = _name.Trim();
            
		    // Ordinal comparison means a case-only edit such as 'run 1' to 'Run 1' still counts as
		    // a rename.
		    if (string.Equals(EvaluationItemModel.Name, _name, StringComparison.Ordinal))
            {
	            return;
            }

            // Logging comes before the assignment because the message reads the old name from the
            // model; swapping the two lines would print the new name twice.
            LogRenameEvaluationItem(_name);
            EvaluationItemModel.Name = _name;
		}

	    private void ShowNameErrorMessageBox()
	    {
	        // All current Name errors appear in one box, one per line.
	        _dialogService.ShowMessageBoxInfo(string.Join("\n", GetErrors("Name").Cast<string>()));
	    }

        private void LogRenameEvaluationItem(string value)
        {
            var logMessage = string.Format(CultureInfo.CurrentCulture, "Renamed item '{0}' to '{1}'", EvaluationItemModel.Name, value);
            _logger.Info(logMessage);
            _auditTrailLogger.AddLogEntry(logMessage);
        }

		public int MaxLength { get; }

		/// <summary>
		/// Each read of a command property builds a new command instance.
		/// </summary>
		public ICommand RemoveItemCommand => new DelegateCommand(RaiseRemoving);

		public ICommand RenameItemCommand => new DelegateCommand(() =>
		{
			// Activating first makes the entry being renamed the active one.
			IsButtonActive = true;
			Renaming = true;
		});

		public ICommand EndRenameItemCommand => new DelegateCommand(() => { Renaming = false; });

		public bool IsRemoveEnabled => !EvaluationItemModel.IsGxPPublishedProcedure;

        public bool IsGxPPublishedProcedure => EvaluationItemModel.IsGxPPublishedProcedure;

		/// <summary>
		/// The progress text takes the name at the moment the command property is read, e.g.
		/// 'Cloning Plot A'.
		/// </summary>
		public ICommand CloneItemCommand =>
		    new ProgressShowingCommand(new DelegateCommand(RaiseClone), _progressService, "Cloning " + Name, "");

	    public ICommand OpenInNewWindowCommand => new DelegateCommand(RaiseOpenInNewWindow);

        public bool IsButtonActive
		{
			get => _isButtonActive;
		    set
		    {
		        if (value == _isButtonActive) return;

		        // Other entries are cleared before this model is marked active, so this model's
		        // flag is set after the clear. Deactivating through this setter leaves the model
		        // flag untouched; SetToInactive clears both.
		        if (value)
		        {
		            _evaluationViewModel.SetAllItemsToInactive();
                    EvaluationItemModel.IsActive = true;              
                }

                _isButtonActive = value;
		        _activeChangeCallback.IsActiveChanged(this);

		        RaisePropertyChanged(() => IsButtonActive);
		    }
		}

	    public void SetToInactive()
	    {
		    EvaluationItemModel.IsActive = false;
		    IsButtonActive = false;
	    }

        public void SetActiveChangedCallback(IEvaluationListItemActiveChangedCallback activeChangeCallback)
	    {
	        _activeChangeCallback = activeChangeCallback;
	    }

		public bool HasPendingResultUpdates
		{
			get => _hasPendingResultUpdates;
		    set
		    {
		        if (value == _hasPendingResultUpdates)
		            return;
		        _hasPendingResultUpdates = value;
		        RaisePropertyChanged(() => HasPendingResultUpdates);
            }
		}

	    public EvaluationItemType EvaluationItemType { get; }

        public bool IsShownInOwnWindow
        {
            get => _isShownInOwnWindow;
	        set
	        {
	            if (Equals(value, _isShownInOwnWindow)) return;
	            _isShownInOwnWindow = value;
	            RaisePropertyChanged(() => IsShownInOwnWindow);
	        }
        }

	    public void UpdateStatusForPendingResultUpdates()
	    {
	        // Copies the flag from the item's view model, not from the model that raised the
	        // event.
	        HasPendingResultUpdates = EvaluationItemViewModel.HasPendingResultUpdates;
	    }

	    public EvaluationItemListItemViewModel(EvaluationViewModel evaluationViewModel, EvaluationItemModel evaluationItemModel, EvaluationItemViewModel evaluationItemViewModel,
            ValidationEvaluationItemName validationEvaluationItemName, IProgressService progressService,
	        IAuditTrailLogger auditTrailLogger, IDialogService dialogService)
	    {
	        _logger = LogManager.Instance.GetLogger(GetType());
	        _auditTrailLogger = auditTrailLogger;
	        _evaluationViewModel = evaluationViewModel;
	        _progressService = progressService;
	        _dialogService = dialogService;
	        EvaluationItemModel = evaluationItemModel;
	        EvaluationItemViewModel = evaluationItemViewModel;
            _validationEvaluationItemName = validationEvaluationItemName;

	        // Assigned to the field directly so construction neither clears other entries nor
	        // calls the callback, which is not yet set.
	        _isButtonActive = evaluationItemModel.IsActive;

            // Matched on the exact runtime type, so a subclass of these view models leaves
            // EvaluationItemType at its default. For kinetics, only the Kinetics, Affinity and KineticsAffinity
            // purposes are accepted; any other purpose throws.
            var viewModelType = evaluationItemViewModel.GetType();

			if (viewModelType == typeof(SensorgramViewModel))
			    EvaluationItemType = EvaluationItemType.Sensorgram;
		    if (viewModelType == typeof(PlotViewModel))
		        EvaluationItemType = EvaluationItemType.Plot;
		    if (viewModelType == typeof(KineticsAffinityViewModel))
		    {
		        switch (((KineticsAffinityViewModel) evaluationItemViewModel).KineticsAffinityPurpose)
		        {
		            case KineticsAffinityPurpose.Kinetics:
		                EvaluationItemType = EvaluationItemType.Kinetic;
		                break;
		            case KineticsAffinityPurpose.Affinity:
		                EvaluationItemType = EvaluationItemType.Affinity;
		                break;
		            case KineticsAffinityPurpose.KineticsAffinity:
		                EvaluationItemType = EvaluationItemType.KineticsAndAffinity;
		                break;
		            default:
		                throw new ArgumentOutOfRangeException(nameof(evaluationItemViewModel), "Purpose out of range.");
		        }
		    }

		    if (viewModelType == typeof(EpitopeBinningPresentation.ViewModel.EpitopeBinningViewModel))
		        EvaluationItemType = EvaluationItemType.EpitopeBinning;
		    if (viewModelType == typeof(ConcentrationPresentation.ViewModels.ConcentrationViewModel))
		        EvaluationItemType = EvaluationItemType.Concentration;



            // Goes through the validating Name setter rather than assigning the field.
            Name = EvaluationItemModel.Name;
            // Unsubscribed in Dispose; the handler uses EvaluationItemViewModel, which Dispose
            // sets to null.
            EvaluationItemModel.HasPendingResultUpdatesStatusChanged += ModelHasPendingResultUpdatesStatusChanged;

            MaxLength = 100;
            
		}

        private void RaiseRemoving()
        {
            Removing?.Invoke(this, EventArgs.Empty);
        }

	    private void RaiseOpenInNewWindow()
	    {
	        OpenInWindow?.Invoke(this, EventArgs.Empty);
	    }

        private void RaiseClone()
        {
            Clone?.Invoke(this, EventArgs.Empty);
        }

	    private void ModelHasPendingResultUpdatesStatusChanged(object sender, EventArgs e)
	    {
	        // Only the active entry reloads its results for external changes; every entry still
	        // refreshes its pending flag.
	        if (_isButtonActive)
	        {
	            EvaluationItemViewModel.UpdateResultsForExternalChanges();
	        }
	        UpdateStatusForPendingResultUpdates();
	    }

	    protected override void Dispose(bool disposing)
	    {
	        if (!_disposed)
	        {
	            // Cleanup runs once, and only while the item view model is still present; the
	            // child view model is disposed here, so this entry owns it.
	            if (disposing  && !(EvaluationItemViewModel is null))
	            {
	                EvaluationItemModel.HasPendingResultUpdatesStatusChanged -= ModelHasPendingResultUpdatesStatusChanged;
	                EvaluationItemViewModel.Dispose();
	                EvaluationItemViewModel = null;
	                _evaluationViewModel = null;
	                _activeChangeCallback = null;

	                // Removing is raised last, after the entry has released its references.
	                RaiseRemoving();
	            }

	            EvaluationItemViewModel = null;
	            _disposed = true;
	        }

	        // The base class is disposed on every call, including repeated ones.
	        base.Dispose(disposing);
	    }

	    public bool IsValidDropTarget(object dragViewModel)
	    {
	        var evaluationListItemViewModel = dragViewModel as EvaluationItemListItemViewModel;
	        // Only a different list entry is accepted: null, other types and the entry itself are
	        // rejected.
	        return evaluationListItemViewModel != null && evaluationListItemViewModel != this;
	    }
	}
}
