/*
 * Drives the variable-entry screen for a method. The constructor builds a hotel plate editor, a
 * positioning settings panel and one channel view model per channel selection, all from the method
 * model, and then calls Refresh to fill a step queue. That queue holds one view model per assay
 * step, with child steps nested under their parent. Import, epitope binning and cycle-editing
 * commands act on the selected assay step, and their enabled state is re-evaluated whenever the
 * selected step or the shared cycle selection changes. Positioning updates from the shared handler
 * refresh the trays, the positioning settings and every step's error state. ImportActionResult
 * carries the outcome of an import.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.HotelPresentation.Models;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilder.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.ImportExport;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.Properties;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Commands;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable
{
	/// <summary>
	/// Passes itself as the callback to the settings, channel, queue and assay step view models it
	/// creates. They call back into it for settings changes, the exclude-channel warning, GxP
	/// refreshes and cycle selection changes.
	/// </summary>
	public class EnterVariablesViewModel : ValidationBase, IEnterVariablesViewModelCallBack, IStepQueueViewModelCallback
	{
		/// <summary>
		/// These two flags are fixed at construction. Together with the model's channel lock flag
		/// and the selected step's lock, they decide every GxP availability property below.
		/// </summary>
		readonly bool _isGxPMode;
		readonly bool _isGxPPublished;
		readonly ActiveConfigurations _activeConfigurations;

		EnterVariablesSettings _settings;
		bool _disposed;
		IStepQueueItemContentViewModel _selectedAssayStep;
		IPositioningHandler _positioningHandler;
		/// <summary>
		/// Starts true and is cleared on the first call of ShowExcludeChannelMessage, so the
		/// warning is asked at most once per instance.
		/// </summary>
		bool _showExcludeChannelMessage;
		readonly IDialogService _dialogService;
        readonly IDataImport _importDataCallback;

		public static string ImportFromFileToolTipText => "Import from file";

		public static string ImportFromClipboardToolTipText => "Import from clipboard";

		public static string MoveCycleUpCommandToolTip => "Move cycles up";

		public static string MoveCycleDownCommandToolTip => "Move cycles down";

		public static string EpitopeBinningToolTipText => "Epitope binning";

        public static string InsertCycleAboveToolTipText => "Insert cycle above";
        public static string RemoveSelectedCycleToolTipText => "Remove selected cycles";

        public EnterVariablesViewModel(MethodBuilderMethod methodBuilderMethod, Method model, RackDefinitions rackDefinitions, IDialogService dialogService,
                                       ActiveConfigurations activeConfigurations, bool isGxPMode, bool isGxPPublished, bool isEpitopeBinningSetupSupported,
                                       IDataImport importDataCallback)
        {
            MethodBuilderMethod = methodBuilderMethod;
            Model = model;
            _dialogService = dialogService;
            _activeConfigurations = activeConfigurations;
            _isGxPMode = isGxPMode;
            _isGxPPublished = isGxPPublished;
            IsEpitopeBinningSetupSupported = isEpitopeBinningSetupSupported;
            _importDataCallback = importDataCallback;
            _showExcludeChannelMessage = true;

            // The settings get this instance as their callback, and their ShowPositionChanged
            // event is relayed as a ShowMoreColumns change notification.
            _settings = new EnterVariablesSettings(this);
            _settings.ShowPositionChanged += SettingsOnShowPositionChanged;

            _positioningHandler = methodBuilderMethod.PositioningHandler;
            // The handler is removed again in Dispose.
            _positioningHandler.PositioningUpdated += OnPositioningChanged;

            // The hotel editor lets wells be dragged and picked, like the immobilization editor.
            MultiNeedle needles = activeConfigurations.Included.First().SystemConfiguration.Capabilities.Needles;
            var plateFactory = new PlateViewModelFactory(
                new MethodVialMetadataRetriever(methodBuilderMethod.ControlSolutionHandler, new MethodBuilderWellColorProvider(), isGxPPublished),
                new MethodPlateDragDropCallback(model, _positioningHandler, methodBuilderMethod.HotelSelectionHandler, isGxPPublished, needles),
                needles,
                methodBuilderMethod.HotelSelectionHandler,
                VialStateExclusion.IncludeAllStates,
                ExtraPlateOperations.None);
            // The hotel editor only lists rack definitions of the Sample type.
            HotelViewModel = new HotelEditorViewModel(model, rackDefinitions.AvailableRackDefinitions(RackType.Sample), plateFactory, _positioningHandler, dialogService,
                                                      methodBuilderMethod.HotelSelectionHandler, activeConfigurations, isGxPPublished, isGxPMode);
            HotelViewModel.UpdateTrays();

            // Unlike the needles above, the view model factories come from the first of all
            // configurations, not only the included ones.
            IViewModelFactories viewModelFactories = activeConfigurations.All.First().ViewModelFactories;
            var positioningViewModelContext = new PositioningViewModelContext(methodBuilderMethod.PositioningSettings, dialogService);
            PositioningSettingsViewModel = new NewPositioningSettingsViewModel(
                methodBuilderMethod.PositioningSettings,
                viewModelFactories.GeneralPositioningSettingsFactory.CreateViewModel(positioningViewModelContext),
                viewModelFactories.GroupPositioningHeaderSettingsFactory.CreateViewModel(positioningViewModelContext),
                viewModelFactories.GroupPositioningSettingsFactory,
                dialogService);

            // Every channel view model starts from the model's current channel lock flag and the
            // same GxP mode and publish flags.
            ChannelUses = model.ChannelSelections
                               .Select(c => new UsedChannelViewModel(c.ChannelNumber, model, _positioningHandler, this, model.IsGxPLockedChannels, isGxPMode, isGxPPublished))
                               .ToList();
            LockChannelsCommand   = new DelegateCommand(LockChannels);
            UnlockChannelsCommand = new DelegateCommand(UnlockChannels);

            // Import and epitope binning need a selected assay step;
            // UpdateCommandsAfterAssayStepChange re-raises their CanExecute when the selection
            // changes.
            ImportFromFileCommand      = new DelegateCommand(ImportFromFile, AssayStepIsSelected);
            ImportFromClipboardCommand = new DelegateCommand(ImportFromClipboard, AssayStepIsSelected);
            EpitopeBinningSetupCommand = new DelegateCommand(EpitopeBinningSetup, AssayStepIsSelected);

            AddCycleBeforeCommand  = new DelegateCommand(AddCycleBefore, CanAddCycleBefore);
            AddCycleCommand        = new DelegateCommand(AddCycle, CanAddCycle);
            RemoveCyclesCommand    = new DelegateCommand(RemoveSelectedCycles, CanRemoveCycle);
            RemoveAllCyclesCommand = new DelegateCommand(RemoveAllCycles, CanRemoveAllCycles);
            MoveCycleUpCommand     = new DelegateCommand(MoveCycleUp, CanMoveCycleUp);
            MoveCycleDownCommand   = new DelegateCommand(MoveCycleDown, CanMoveCycleDown);

            // This subscription keeps the cycle command states in step with the shared selection
            // and is removed in Dispose.
            methodBuilderMethod.CycleSelectionHandler.SelectionChanged += CycleSelectionChanged;

            // Refresh replaces this queue with one holding the method's steps.
            StepQueueViewModel = new StepQueueViewModel(_isGxPMode, _isGxPPublished, this);
            // Refresh disposes the current queue and refreshes PositioningSettingsViewModel, so
            // both must already be assigned and this call must stay last.
            Refresh();
        }

        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it writes the model flag
        /// and raises every property derived from it.
        /// </summary>
        public bool IsChannelsGxPLocked
		{
			get => Model.IsGxPLockedChannels;
			set
			{
				if (Model.IsGxPLockedChannels == value)
				{
					return;
				}
				Model.IsGxPLockedChannels = value;
				RaisePropertyChanged(() => IsChannelsGxPLocked);
				RaisePropertyChanged(() => IsChannelsGxPLockedForUser);
				RaisePropertyChanged(() => IsChannelsGxPMarkedForLocking);
				RaisePropertyChanged(() => IsGxPLockingAvailable);
				RaisePropertyChanged(() => IsGxPUnlockingAvailable);
			}
		}

		/// <summary>
		/// Example: in GxP mode and not published, locking is offered only while the channels are
		/// unlocked and unlocking only while they are locked. Once published, neither is offered.
		/// </summary>
		public bool IsGxPLockingAvailable => !IsChannelsGxPLocked && _isGxPMode && !_isGxPPublished;

		public bool IsGxPUnlockingAvailable => IsChannelsGxPLocked && _isGxPMode && !_isGxPPublished;

		public bool IsChannelsGxPMarkedForLocking => IsChannelsGxPLocked && _isGxPMode;

		/// <summary>
		/// Channels count as locked for the user only when they are marked for locking and the
		/// method is published.
		/// </summary>
		public bool IsChannelsGxPLockedForUser => IsChannelsGxPMarkedForLocking && _isGxPPublished;

		/// <summary>
		/// These depend on the selected step, so they are raised again when SelectedStepContent
		/// changes and in RefreshGxPState.
		/// </summary>
		public bool IsStepActionsGxPMarkedForLocking => IsSelectedStepLocked && _isGxPMode;

		public bool IsStepActionsGxPLockedForUser => IsStepActionsGxPMarkedForLocking && _isGxPPublished;

		public bool ExpandSidePanel { get; } = true;

		public MethodBuilderMethod MethodBuilderMethod { get; }

		/// <summary>
		/// Channel selection is offered only when the active configurations report the
		/// Solrato1Needle instrument family.
		/// </summary>
		public bool IsChannelSelectionAvailable => _activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato1Needle);

		Method Model { get; }

		public StepQueueViewModel StepQueueViewModel { get; set; }

		/// <summary>
		/// A change is detected by reference. The setter raises the dependent properties,
		/// re-evaluates every command's state and asks the newly selected assay step, if any, to
		/// revalidate. ClearCurrentSettings sets it to null.
		/// </summary>
		public IStepQueueItemContentViewModel SelectedStepContent
		{
			get => _selectedAssayStep;
			set
			{
				if (ReferenceEquals(_selectedAssayStep, value))
				{
					return;
				}
				_selectedAssayStep = value;
				RaisePropertyChanged(() => SelectedStepContent);
				RaisePropertyChanged(() => IsAnyAssayStepSelected);
				RaisePropertyChanged(() => IsSelectedStepLocked);
				RaisePropertyChanged(() => IsStepActionsGxPLockedForUser);
				RaisePropertyChanged(() => IsStepActionsGxPMarkedForLocking);
				UpdateCommandsAfterAssayStepChange();
				SelectedAssayStep?.RaiseRevalidationEvents();
			}
		}

		/// <summary>
		/// This is null when the selected content is not an AssayStepViewModel, for example a
		/// set-temperatures step.
		/// </summary>
		public AssayStepViewModel SelectedAssayStep => SelectedStepContent as AssayStepViewModel;

		/// <summary>
		/// Filters the shared cycle selection down to the entries whose step id matches the
		/// selected assay step's controller. It is empty when there is no assay step or controller,
		/// and it is re-evaluated on each access.
		/// </summary>
		IEnumerable<CycleIdentifier> SelectedCyclesInCurrentAssayStep
			=> SelectedAssayStep?.AssayStepController == null ?
				Enumerable.Empty<CycleIdentifier>() :
				MethodBuilderMethod.CycleSelectionHandler.CurrentSelection
					.Where(s => s.AssayStepId == SelectedAssayStep.AssayStepController.AssayStepIdentifier);

		public bool IsAnyAssayStepSelected => SelectedStepContent != null;

		public bool IsSelectedStepLocked => IsAnyAssayStepSelected && SelectedStepContent.IsGxPLocked;

		public bool ShowMoreColumns
		{
			get => _settings.ShowMoreColumns;
			set => _settings.ShowMoreColumns = value;
		}

		public HotelEditorViewModel HotelViewModel { get; private set; }

		public NewPositioningSettingsViewModel PositioningSettingsViewModel { get; }

		public bool IsLoaded { get; set; }

		/// <summary>
		/// Runs after each positioning update. It refreshes the trays and the positioning panel,
		/// makes every step and child recheck its errors, and then re-raises the global error
		/// properties.
		/// </summary>
		void OnPositioningChanged(object sender, EventArgs e)
		{
			HotelViewModel.UpdateTrays();
			PositioningSettingsViewModel.Refresh();

			foreach (StepQueueItemViewModel step in StepQueueViewModel.GetAllStepsAndChildren())
			{
				step.TriggerHasErrorUpdate();
			}

			RaisePropertyChanged(() => ErrorText);
			RaisePropertyChanged(() => IsError);
		}

		/// <summary>
		/// Only the hotel's global positioning error counts here; errors on single steps are shown
		/// through the steps themselves.
		/// </summary>
		public bool IsError => Model.Hotel.GlobalPositioningError != null;

		public string ErrorText
			=> !IsError
				? "No error"
				: Model.Hotel.GlobalPositioningError.ErrorMessage;

		public List<UsedChannelViewModel> ChannelUses { get; }
		public DelegateCommand LockChannelsCommand { get; }
		public DelegateCommand UnlockChannelsCommand { get; }

		public DelegateCommand ImportFromFileCommand { get; }
		public DelegateCommand ImportFromClipboardCommand { get; }
		public DelegateCommand EpitopeBinningSetupCommand { get; }

        public bool IsEpitopeBinningSetupSupported { get; }

		public DelegateCommand AddCycleBeforeCommand { get; }
        public DelegateCommand AddCycleCommand { get; }

        public DelegateCommand RemoveCyclesCommand { get; }
		public DelegateCommand RemoveAllCyclesCommand { get; }
		public DelegateCommand MoveCycleUpCommand { get; }
		public DelegateCommand MoveCycleDownCommand { get; }

		void SettingsOnShowPositionChanged(object sender, EventArgs e)
		{
			RaisePropertyChanged(() => ShowMoreColumns);
		}

		/// <summary>
		/// The model flag is cleared first, which raises the lock properties, and then each
		/// channel's developer lock is cleared.
		/// </summary>
		void UnlockChannels()
		{
            IsChannelsGxPLocked = false;
			foreach (var u in ChannelUses)
			{
				u.IsGxPLockedByDeveloper = false;
			}
		}

		/// <summary>
		/// Mirrors UnlockChannels: it sets the model flag, then marks every channel as locked by
		/// the developer.
		/// </summary>
		void LockChannels()
		{
            IsChannelsGxPLocked = true;
			foreach (var u in ChannelUses)
			{
				u.IsGxPLockedByDeveloper = true;
			}
		}

		/// <summary>
		/// A non-null SelectedAssayStep already implies a selection, so in effect this requires the
		/// selected content to be an assay step rather than another step type.
		/// </summary>
		bool AssayStepIsSelected()
		{
			return IsAnyAssayStepSelected && SelectedAssayStep != null;
		}

		/// <summary>
		/// The busy cursor is shown only after the precondition checks pass. Failures from the
		/// import callback are reported in an info box.
		/// </summary>
		void ImportFromClipboard()
		{
			if (!ImportConditionsAreCorrect()) { return; }

			BusyMouseCursor.Show();
            var result = _importDataCallback.ImportDataFromClipboard(new ImportAssayStep(SelectedAssayStep.Model, MethodBuilderMethod.ParameterModel));

			if (!result.IsSuccessful)
			{
				_dialogService.ShowMessageBoxInfo(result.FailureMessage);
			}
		}

		/// <summary>
		/// This follows the same flow as ImportFromClipboard, but reads the data from a file.
		/// </summary>
		void ImportFromFile()
		{
			if (!ImportConditionsAreCorrect()) { return; }

			BusyMouseCursor.Show();
            var result = _importDataCallback.ImportDataFromFile(new ImportAssayStep(SelectedAssayStep.Model, MethodBuilderMethod.ParameterModel));

			if (!result.IsSuccessful)
			{
				_dialogService.ShowMessageBoxInfo(result.FailureMessage);
			}
		}

		/// <summary>
		/// Refuses the import when the step's cycle template has no commands, or when any command
		/// has invalid custom variables. Example: one invalid command "Wash" gives "Command Wash in
		/// step …", while three give "3 commands in step …".
		/// </summary>
		bool ImportConditionsAreCorrect()
		{
			if (SelectedAssayStep.Model.CycleTemplate.CommandList.Count == 0)
			{
				_dialogService.ShowMessageBoxInfo(Resources.ImportFailedDueToMissingCommands);
				return false;
			}

			var invalidCommandsDueToImport = SelectedAssayStep.Model.CycleTemplate.CommandList.Where(c => !c.CustomVariablesAreValid()).ToList();

			if (invalidCommandsDueToImport.Count <= 0) return true;

            var commandInformation = invalidCommandsDueToImport.Count == 1
                                              ? "Command " + invalidCommandsDueToImport.First().Name + " "
                                              : invalidCommandsDueToImport.Count + " commands ";

            _dialogService.ShowMessageBoxInfo(commandInformation + "in step " + SelectedAssayStep.Model.Name + " have incorrect settings for user defined variables." + Environment.NewLine +
                                         "You must go to Method definition view and correct the settings before import can be performed.");

            return false;
        }

		/// <summary>
		/// The positioning settings are refreshed after a cycle is inserted so that the groups
		/// match the new cycle list.
		/// </summary>
		void AddCycleBefore()
		{
			SelectedAssayStep.AddCycleBefore();
			PositioningSettingsViewModel.Refresh();
		}

		void AddCycle()
		{
			SelectedAssayStep.AddCycle();
			PositioningSettingsViewModel.Refresh();
		}

		/// <summary>
		/// The cycle commands are re-evaluated here because their CanExecute checks read the step's
		/// cycle list and selection.
		/// </summary>
		void RemoveAllCycles()
		{
			SelectedAssayStep.RemoveAllCycles();
			UpdateCommandsAfterCycleChange();
		}

		public void RemoveAllCyclesInStep()
		{
			SelectedAssayStep.RemoveAllCyclesInStep();
			PositioningSettingsViewModel.Refresh();
		}

		/// <summary>
		/// This refreshes the positioning groups and the command states after the selected cycles
		/// are removed.
		/// </summary>
		void RemoveSelectedCycles()
		{
			SelectedAssayStep.RemoveSelectedCycles();
			PositioningSettingsViewModel.Refresh();
			UpdateCommandsAfterCycleChange();
		}

		/// <summary>
		/// The null-conditional call makes this a no-op when no assay step is selected.
		/// </summary>
		void MoveCycleUp()
		{
			BusyMouseCursor.Show();
			SelectedAssayStep?.MoveCycleUp();
		}

		void MoveCycleDown()
		{
			BusyMouseCursor.Show();
			SelectedAssayStep?.MoveCycleDown();
		}

		/// <summary>
		/// Example: with cycles A, B and C and a selection of B and C, the lowest selected id is B,
		/// which differs from the first cycle A, so moving up is allowed. Once A is selected,
		/// moving up is disabled.
		/// </summary>
		bool CanMoveCycleUp()
		{
			if (SelectedAssayStep == null || !AtLeastOneCycleIsSelectedInTheAssayStep())
				return false;

			var selectedCycleId = SelectedAssayStep.SelectedCycleIdWithLowestIndex();
			var firstCycleId = SelectedAssayStep.Model.CycleRunCollection.CycleInstanceList.First().InstanceId;

			return firstCycleId != selectedCycleId;
		}

		/// <summary>
		/// This works like CanMoveCycleUp, but compares the highest selected id with the last cycle
		/// instance.
		/// </summary>
		bool CanMoveCycleDown()
		{
			if (SelectedAssayStep == null || !AtLeastOneCycleIsSelectedInTheAssayStep())
				return false;

			var selectedCycleId = SelectedAssayStep.SelectedCycleIdWithHighestIndex();
			var lastCycleId = SelectedAssayStep.Model.CycleRunCollection.CycleInstanceList.Last().InstanceId;

			return lastCycleId != selectedCycleId;
		}

		bool CanRemoveAllCycles()
		{
			return SelectedAssayStep != null && SelectedAssayStep.Model.CycleRunCollection.CycleInstanceList.Any();
		}

		/// <summary>
		/// A step with no cycles allows inserting without a selection. Once the step has cycles, a
		/// selected cycle is required.
		/// </summary>
		bool CanAddCycleBefore()
		{
			return SelectedAssayStep != null && 
				   (SelectedAssayStep.AssayStepController.NumberOfCycles <= 0 || AtLeastOneCycleIsSelectedInTheAssayStep());
		}

		bool CanAddCycle()
		{
			return SelectedAssayStep != null;
		}
		
		bool CanRemoveCycle()
		{
			return SelectedAssayStep != null && AtLeastOneCycleIsSelectedInTheAssayStep();
		}

		/// <summary>
		/// Only the first selected entry for this step is checked against the step's cycle
		/// collection. A selection id that no longer exists there counts as no selection.
		/// </summary>
		bool AtLeastOneCycleIsSelectedInTheAssayStep()
		{
			if (SelectedCyclesInCurrentAssayStep.Any())
			{
				return SelectedAssayStep.Model.CycleRunCollection.TryGetCycleWithId(
					SelectedCyclesInCurrentAssayStep.First().CycleId, out var _);
			}
			return false;
		}

		/// <summary>
		/// Tells every assay step in the queue, child steps included, to update its columns. Steps
		/// of other types are skipped.
		/// </summary>
		public void SettingsChanged()
		{
			var allSteps = StepQueueViewModel.GetAllStepsAndChildren();
			var assaySteps = allSteps.Select(step => step.Content as AssayStepViewModel).Where(assayStep => assayStep != null).ToList();
			assaySteps.ForEach(step => { step.ColumnsUpdated(); });
		}

		internal void RefreshAndRunPositioning()
		{
			Refresh();
			_positioningHandler.RunPositioning();
		}

		/// <summary>
		/// The order matters here. The selected name is read before ClearCurrentSettings nulls the
		/// selection, the queue is rebuilt before reselection, and the cycle selection is refreshed
		/// last, against the new steps.
		/// </summary>
		internal void Refresh()
		{
			var currentlySelectedAssayStepName = SelectedStepContent?.Name;
			MethodBuilderMethod.ParameterModel.Refresh();
			ClearCurrentSettings();
			RefreshAssaySteps();
			SetSelectedAssayStep(currentlySelectedAssayStepName);
			PositioningSettingsViewModel.Refresh();
			MethodBuilderMethod.CycleSelectionHandler.RefreshSelection();
		}

		/// <summary>
		/// Matches by Name: first each top-level step, then the children of that step, in queue
		/// order, so the first step with a duplicate name wins. Children are searched only under
		/// assay-step parents. With no match, no name or an empty queue, it falls back to the
		/// default.
		/// </summary>
		void SetSelectedAssayStep(string currentlySelectedAssayStepName)
		{
			var newAssayStepsCollection = StepQueueViewModel.StepQueueItems;

			if (newAssayStepsCollection.Count > 0 && currentlySelectedAssayStepName != null)
			{
				foreach (var step in newAssayStepsCollection)
				{
					if (step.Content is AssayStepViewModel stepContent)
					{
						if (stepContent.Name == currentlySelectedAssayStepName)
						{
							step.IsSelected = true;
							return;
						}

						foreach (var childStep in step.Children)
							if (childStep.Content is AssayStepViewModel childStepContent)
							{
								if (childStepContent.Name != currentlySelectedAssayStepName) { continue; }
								childStep.IsSelected = true;
								return;
							}
					}
				}
			}

			SetDefaultSelectedStep();
		}

		/// <summary>
		/// Priority order: the first Analysis step, then the first ConcentrationAnalysis step, then
		/// any assay step. Only top-level items are considered, and nothing is selected when the
		/// queue has no assay steps.
		/// </summary>
		void SetDefaultSelectedStep()
		{
			if (StepQueueViewModel.Count <= 0) return;

			foreach (var step in StepQueueViewModel.StepQueueItems)
			{
				if (step.Content is AssayStepViewModel stepContent &&
					stepContent.Model.AssayStepType == AssayStepType.Analysis)
				{
					step.IsSelected = true;
					return;
				}
			}
			foreach (var step in StepQueueViewModel.StepQueueItems)
			{
				if (step.Content is AssayStepViewModel stepContent &&
					stepContent.Model.AssayStepType == AssayStepType.ConcentrationAnalysis)
				{
					step.IsSelected = true;
					return;
				}
			}
			foreach (var step in StepQueueViewModel.StepQueueItems)
			{
				if (step.Content is AssayStepViewModel)
				{
					step.IsSelected = true;
					return;
				}
			}
		}

		/// <summary>
		/// SetTemperature steps become temperature view models without children. Every other step
		/// becomes an assay step view model, with its child steps added under it in model order.
		/// </summary>
		void RefreshAssaySteps()
		{
			foreach (var assayStep in Model.AssaySteps)
			{
				if (assayStep.AssayStepType == AssayStepType.SetTemperature)
				{
					var setTemperaturesViewModel = new SetTemperaturesViewModel(_isGxPMode, _isGxPPublished,
						(AssayStepTemperatures)assayStep, Model, _activeConfigurations.GetValidTempsConfiguration, null);
					StepQueueViewModel.CreateNewStep(setTemperaturesViewModel);
				}
				else
				{
					var assayStepViewModel = new AssayStepViewModel(MethodBuilderMethod, assayStep, _settings,
						_dialogService, _isGxPMode, _isGxPPublished, _activeConfigurations, this);

					var parentStep = StepQueueViewModel.CreateNewStep(assayStepViewModel);

					foreach (var childStep in assayStep.ChildSteps)
					{
						var childStepViewModel = new AssayStepViewModel(MethodBuilderMethod, childStep, _settings,
							_dialogService, _isGxPMode, _isGxPPublished, _activeConfigurations, this);
						StepQueueViewModel.CreateNewChildStep(childStepViewModel, parentStep);
					}
				}
			}
		}

		/// <summary>
		/// The selection is cleared before the old queue is disposed, and the replacement queue
		/// stays empty until RefreshAssaySteps fills it. The cycle instances are refreshed on the
		/// model before the steps are rebuilt from it.
		/// </summary>
		void ClearCurrentSettings()
		{
			SelectedStepContent = null;
			IsLoaded = true;
			Model.RefreshCycleInstances();
			StepQueueViewModel.Dispose();
			StepQueueViewModel = new StepQueueViewModel(_isGxPMode, _isGxPPublished, this);
			PositioningSettingsViewModel.Refresh();
		}

		/// <summary>
		/// Repeated calls return early. Event handlers are detached so the settings, the
		/// positioning handler and the cycle selection handler no longer reference this instance.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			if (disposing)
			{
				if (_settings != null)
				{
					_settings.ShowPositionChanged -= SettingsOnShowPositionChanged;
					_settings = null;
				}

				if (_positioningHandler != null)
				{
					_positioningHandler.PositioningUpdated -= OnPositioningChanged;
					_positioningHandler = null;
				}

				if (StepQueueViewModel != null)
				{
					StepQueueViewModel.Dispose();
					StepQueueViewModel = null;
				}

				if (HotelViewModel != null)
				{
					HotelViewModel.Dispose();
					HotelViewModel = null;
				}

				if (MethodBuilderMethod?.CycleSelectionHandler != null)
				{
					MethodBuilderMethod.CycleSelectionHandler.SelectionChanged -= CycleSelectionChanged;
				}
			}

			_disposed = true;

			base.Dispose(disposing);
		}

		/// <summary>
		/// The first call returns the user's OK or Cancel choice. Every later call returns Ok
		/// without asking.
		/// </summary>
		public DialogResponse ShowExcludeChannelMessage()
		{
			if (_showExcludeChannelMessage)
			{
				_showExcludeChannelMessage = false;
				return _dialogService.ShowMessageBoxOkCancel("The excluded channel cannot be included again. Do you want to continue?");
			}
			return DialogResponse.Ok;
		}

		/// <summary>
		/// The plate-type locks are refreshed and the step-action lock properties are raised again.
		/// </summary>
		public void RefreshGxPState()
		{
			HotelViewModel.RefreshGxPPlateTypeLocks();
			RaisePropertyChanged(() => IsStepActionsGxPLockedForUser);
			RaisePropertyChanged(() => IsStepActionsGxPMarkedForLocking);
		}

		/// <summary>
		/// Adapts the event signature; the selection argument is ignored because the commands read
		/// the current selection themselves.
		/// </summary>
		void CycleSelectionChanged(IEnumerable<CycleIdentifier> selection)
		{
			CycleSelectionChanged();
		}

		public void CycleSelectionChanged()
		{
			UpdateCommandsAfterCycleChange();
		}

		/// <summary>
		/// Import and epitope binning depend only on the selected step, while the cycle commands
		/// depend on both the step and the cycle selection, so all of them are refreshed.
		/// </summary>
		void UpdateCommandsAfterAssayStepChange()
		{
			ImportFromFileCommand.RaiseCanExecuteChanged();
			ImportFromClipboardCommand.RaiseCanExecuteChanged();
			EpitopeBinningSetupCommand.RaiseCanExecuteChanged();
			UpdateCommandsAfterCycleChange();
		}

		void UpdateCommandsAfterCycleChange()
		{
			RemoveAllCyclesCommand.RaiseCanExecuteChanged();
			MoveCycleDownCommand.RaiseCanExecuteChanged();
			MoveCycleUpCommand.RaiseCanExecuteChanged();
			RemoveCyclesCommand.RaiseCanExecuteChanged();
			AddCycleBeforeCommand.RaiseCanExecuteChanged();
			AddCycleCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// The whole method model and the selected step's model are both passed to the import
		/// callback.
		/// </summary>
		void EpitopeBinningSetup()
		{
			_importDataCallback.EpitopeBinningSetup(Model, SelectedAssayStep.Model);
		}

	}

	/// <summary>
	/// The properties can only be set through the constructor, so a result cannot be changed once
	/// it is built.
	/// </summary>
	public class ImportActionResult
	{
		public bool IsCanceled { get; private set; }

		public bool IsSuccessful { get; private set; }

		public string FailureMessage { get; private set; }

		public ImportActionResult(bool isSuccessful, string failureMessage, bool isCanceled)
		{
			IsSuccessful = isSuccessful;
			FailureMessage = failureMessage;
			IsCanceled = isCanceled;
		}
	}
}
