/*
 * View model for one assay step in the method editor. It mirrors the step model's settings for
 * step type, repetition (recurrence type, every, distribute, first, last) and parent step, and
 * writes each change back to `Model`. It also keeps a `CommandsContainer` of command view models
 * built from `_assayStepControl.Commands`, plus a flow-path view model picked by instrument
 * family. Add, copy and remove first go through `_assayStepControl`, then update the container.
 * After that they refresh command names, method groups and flow-path usage, and move the
 * selection. The class passes itself as the callback to the command factory, the selection
 * synchronizer and the flow-path view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderModel.CommandModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public class AssayStepViewModel : AssayStepViewModelBase, IFlowPathViewModelCallback, ICopyRemoveCallback, IFlowPathCommandViewModelCallback, ICommandSelectionSynchronizerCallback<IMethodBuilderCommand>
	{
		/// <summary>
		/// Model-side API that owns the step's command list. Every add, copy and remove is made
		/// here before the view-model container mirrors it.
		/// </summary>
		private readonly IAssayStepModel _assayStepControl;
		private readonly IMethodRefresher _methodRefresher;
		private readonly MethodBuilderMethod _methodBuilderMethod;
		/// <summary>
		/// Container order is expected to match model order, because `CopyCommand` and
		/// `RemoveCommand` work with container indexes.
		/// </summary>
		private readonly CommandsContainer<IMethodBuilderCommand> _commandsContainer;
		private readonly ICommandSelectionSynchronizer _commandSelectionSynchronizer;

		#region fields

		private AssayStepTypeViewModel _selectedType;
		private bool _isRepetitionUsed;
		private bool _isRepetitionEveryXCycles;
		private int _everyXCycles;
		private int _distributeXTimes;
		private bool _isRunOnceFirst;
		private bool _isRunOnceLast;
		private List<AssayStepViewModel> _possibleParentAssaySteps;
		/// <summary>
		/// True only while `PossibleParentAssaySteps` is being replaced. While it is set, the
		/// `SelectedParentAssayStep` setter ignores writes that bindings push back in response to
		/// the list change.
		/// </summary>
		private bool _isUpdatingParentList;
		private AssayStepViewModel _selectedParentAssayStep;
		private CommandTypeViewModel _polyCommandTypeViewModel;
		private CommandTypeViewModel _injectAndEluteCommandTypeViewModel;
		/// <summary>
		/// Tooltips handed to the Poly and InjectAndElute command type view models; shown when
		/// those entries are disabled.
		/// </summary>
		private readonly String _polyCommandDisabledTooltip;
		private readonly String _injectAndEluteCommandDisabledToolTip;
		private bool _isDisposed;

		#endregion fields

		#region event

		public event EventHandler OnRepetitionUsedChanged;

		public event EventHandler OnControlSampleTypeSelected;

		public event EventHandler<SelectedParentAssayStepEventArgs> SelectedParentAssayStepChanged;

		#endregion event

		#region Properties

		public IEnumerable<ICommandForm> CommandForms
		{
			get { return _commandsContainer.Commands.Select(c => c.CommandForm); }
		}

		public IEnumerable<ITieCommand> TieCommands
		{
			get { return _commandsContainer.Commands.Select(c => c.TieCommand); }
		}

		public IList<AssayStepTypeViewModel> AssayStepTypes { get; }

		/// <summary>
		/// Builds a new list on each read, leaving out the SetTemperature type.
		/// </summary>
		public IList<AssayStepTypeViewModel> PurposeAssayStepTypes
		{
			get { return AssayStepTypes.Where(t => t.AssayStepType != AssayStepType.SetTemperature).ToList(); }
		}

		public AssayStepTypeViewModel SelectedType
		{
			get { return _selectedType; }
			set
			{
				// Null is ignored, so a binding that clears its selection cannot leave the step
				// without a type.
				if (value == SelectedType || value == null)
				{
					return;
				}

				_selectedType = value;
				// Order matters: the model changes type, groups refresh, then the command view
				// models are rebuilt from the model so the list matches what the model holds after
				// the change.
				_assayStepControl.ChangeStepType(value.AssayStepType);
				_methodRefresher.RefreshGroups();
				RefreshFromModel();

				RaisePropertyChanged(() => SelectedType);
			}
		}

		public bool IsRepetitionPossible
		{
			// Repetition can only be offered for a step with no child steps and with at least one
			// other step that could act as its parent.
			get { return !Model.ChildSteps.Any() && PossibleParentAssaySteps.Count > 0; }
		}

		public bool IsRepetitionUsed
		{
			get { return _isRepetitionUsed; }
			set
			{
				if (_isRepetitionUsed == value)
				{
					return;
				}

				_isRepetitionUsed = value;
				if (value)
				{
					// Turning repetition on picks Every or Distribute from
					// `IsRepetitionEveryXCycles`. Turning it off writes None but keeps Every,
					// Distribute, First and Last untouched.
					Model.RecurrenceType = IsRepetitionEveryXCycles ? RecurrenceType.Every : RecurrenceType.Distribute;
				}
				else
				{
					Model.RecurrenceType = RecurrenceType.None;
				}

				if (OnRepetitionUsedChanged != null)
				{
					OnRepetitionUsedChanged(this, null);
				}

				RaisePropertyChanged(() => IsRepetitionUsed);
			}
		}

		public bool IsRepetitionEveryXCycles
		{
			get { return _isRepetitionEveryXCycles; }
			set
			{
				if (_isRepetitionEveryXCycles == value)
				{
					return;
				}

				_isRepetitionEveryXCycles = value;

				// Switching to distribute mode resets `EveryXCycles` through its setter, so
				// `Model.Every` and validation follow. For example, an Every value of 5 becomes 1.
				if (!value)
				{
					EveryXCycles = 1;
				}

				// The recurrence type is only written while repetition is on; otherwise the model
				// stays at None until `IsRepetitionUsed` is set.
				if (IsRepetitionUsed)
				{
					Model.RecurrenceType = value ? RecurrenceType.Every : RecurrenceType.Distribute;
				}

				RaisePropertyChanged(() => IsRepetitionEveryXCycles);
				if (StepContentItemViewModelCallback != null)
				{
					StepContentItemViewModelCallback.RepetitionChanged();
				}
			}
		}

		public int EveryXCycles
		{
			get { return _everyXCycles; }
			set
			{
				if (_everyXCycles == value)
				{
					return;
				}

				_everyXCycles = value;
				// The value reaches the model before validation, so an invalid value such as 0 is
				// still stored and only recorded as an error. Validity here is `value > 0`; the 1
				// and 999 bounds travel with the OutOfRange problem type.
				Model.Every = value;
				HandleIntValidation(() => EveryXCycles, new IntValidationResult(value > 0, 1, 999, NumberValidationProblemType.OutOfRange));
				RaisePropertyChanged(() => EveryXCycles);
				if (StepContentItemViewModelCallback != null)
				{
					StepContentItemViewModelCallback.RepetitionChanged();
				}

				// The tooltip reads the validation errors, so it is re-raised after
				// `HandleIntValidation` has updated them.
				RaisePropertyChanged(() => ToolTipEveryXCycles);
			}
		}

		public String ToolTipEveryXCycles
		{
			get
			{
				// Returns the first string error recorded for `EveryXCycles`, or null when there
				// is none.
				var errors = GetErrors(() => EveryXCycles);
				return errors?.OfType<String>().FirstOrDefault();
			}
		}

		public int DistributeXTimes
		{
			get { return _distributeXTimes; }
			set
			{
				if (_distributeXTimes == value)
				{
					return;
				}

				_distributeXTimes = value;
				// Unlike `EveryXCycles`, this value is not validated here.
				Model.Distribute = value;
				RaisePropertyChanged(() => DistributeXTimes);
				if (StepContentItemViewModelCallback != null)
				{
					StepContentItemViewModelCallback.RepetitionChanged();
				}
			}
		}

		public bool IsRunOnceFirst
		{
			get { return _isRunOnceFirst; }
			set
			{
				if (_isRunOnceFirst == value)
				{
					return;
				}

				_isRunOnceFirst = value;
				Model.First = value;
				RaisePropertyChanged(() => IsRunOnceFirst);
				if (StepContentItemViewModelCallback != null)
				{
					StepContentItemViewModelCallback.RepetitionChanged();
				}
			}
		}

		public bool IsRunOnceLast
		{
			get { return _isRunOnceLast; }
			set
			{
				if (_isRunOnceLast == value)
				{
					return;
				}

				_isRunOnceLast = value;
				Model.Last = value;
				RaisePropertyChanged(() => IsRunOnceLast);
				if (StepContentItemViewModelCallback != null)
				{
					StepContentItemViewModelCallback.RepetitionChanged();
				}
			}
		}

		public List<AssayStepViewModel> PossibleParentAssaySteps
		{
			get { return _possibleParentAssaySteps; }
			private set
			{
				if (_possibleParentAssaySteps == value)
				{
					return;
				}

				// The guard flag wraps all three notifications, so selection writes they trigger
				// are dropped.
				_isUpdatingParentList = true;
				_possibleParentAssaySteps = value;
				RaisePropertyChanged(() => PossibleParentAssaySteps);
				RaisePropertyChanged(() => IsRepetitionPossible);
				// Re-announces the current parent so that a selector bound to the list re-reads it
				// after its items were replaced.
				RaisePropertyChanged(() => SelectedParentAssayStep);
				_isUpdatingParentList = false;
			}
		}

		public AssayStepViewModel SelectedParentAssayStep
		{
			get { return _selectedParentAssayStep; }
			set
			{
				// Writes made while the parent list is being swapped are ignored.
				if (_selectedParentAssayStep == value || _isUpdatingParentList)
				{
					return;
				}
				// The previous parent is captured before the overwrite, so
				// `SelectedParentAssayStepChanged` carries both the old and the new parent.
				var currentAssayStepViewModel = _selectedParentAssayStep;
				_selectedParentAssayStep = value;
				RaiseSelectedParentAssayStepChanged(currentAssayStepViewModel, value);
				RaisePropertyChanged(() => SelectedParentAssayStep);
				RaisePropertyChanged(() => ParentName);
			}
		}

		public String ParentName
		{
			get
			{
				// Empty string when no parent is selected.
				return SelectedParentAssayStep != null ? SelectedParentAssayStep.Name : "";
			}
		}
		
		public override bool HasErrors
		{
			get
			{
				if (base.HasErrors)
				{
					return true;
				}

				// Besides the base errors, an error on any command's tie command counts as an
				// error of the step.
				return CommandForms != null && _commandsContainer.Commands.Any(c => c.TieCommand.HasErrors);
			}
		}
		
		public MethodBuilderCommandViewModelFactory MethodBuilderCommandViewModelFactory { get; }

		public FlowPathViewModel FlowPathViewModel { get; }

		public Boolean IsAddPolyCommandEnabled
		{
			get
			{
				// Reports false when the Poly command type was not available, because the view
				// model is then null.
				return _polyCommandTypeViewModel?.IsEnabled ?? false;
			}
			set
			{
				// Setting has no effect when the Poly type is unavailable.
				if (_polyCommandTypeViewModel != null && _polyCommandTypeViewModel.IsEnabled != value)
				{
					_polyCommandTypeViewModel.IsEnabled = value;
				}
			}
		}

		public Boolean IsAddInjectAndEluteCommandEnabled
		{
			get
			{
				return _injectAndEluteCommandTypeViewModel?.IsEnabled ?? false;
			}
			set
			{
				if (_injectAndEluteCommandTypeViewModel != null && _injectAndEluteCommandTypeViewModel.IsEnabled != value)
				{
					_injectAndEluteCommandTypeViewModel.IsEnabled = value;
				}
			}
		}

		#endregion Properties
		#region constructor

		internal AssayStepViewModel(Method method, AssayStep model, IAssayStepModel assayStepControl, IMethodRefresher methodRefresher, IList<AssayStepTypeViewModel> assayStepTypesList,
			List<CommandType> availableCommandTypes, MethodBuilderCommandViewModelFactory methodBuilderCommandViewModelFactory, ActiveConfigurations activeConfigurations,
			bool isGxPMode, bool isGxPPublished, String polyCommandDisabledTooltip, MethodBuilderMethod methodBuilderMethod, String injectAndEluteCommandDisabledToolTip)
			: base(method, model, activeConfigurations, isGxPMode, isGxPPublished)
		{
			// Only these two dependencies are checked for null.
			if (assayStepControl == null)
			{
				throw new ArgumentNullException("assayStepControl");
			}

			if (methodRefresher == null)
			{
				throw new ArgumentNullException("methodRefresher");
			}

			_assayStepControl = assayStepControl;
			_methodRefresher = methodRefresher;
			_polyCommandDisabledTooltip = polyCommandDisabledTooltip;
			_methodBuilderMethod = methodBuilderMethod;
			_injectAndEluteCommandDisabledToolTip = injectAndEluteCommandDisabledToolTip;
			this.MethodBuilderCommandViewModelFactory = methodBuilderCommandViewModelFactory;
			AssayStepTypes = assayStepTypesList;
			// Set through the property so notifications fire. An empty list keeps
			// `IsRepetitionPossible` false until `UpdatePossibleParentAssaySteps` is called.
			PossibleParentAssaySteps = new List<AssayStepViewModel>();

			// Backing fields are set directly so construction neither writes back to the model nor
			// raises events. With recurrence None, the every-X mode defaults to true, so enabling
			// repetition later picks Every.
			if (model.RecurrenceType != RecurrenceType.None)
			{
				_isRepetitionUsed = true;
				_isRepetitionEveryXCycles = (model.RecurrenceType == RecurrenceType.Every);
			}
			else
			{
				_isRepetitionUsed = false;
				_isRepetitionEveryXCycles = true;
			}

			_everyXCycles = model.Every;
			_distributeXTimes = model.Distribute;
			_isRunOnceFirst = model.First;
			_isRunOnceLast = model.Last;

			// Picks the first entry whose type matches the model; `_selectedType` stays null if
			// none matches.
			foreach (var assayStepViewModel in AssayStepTypes)
			{
				if (Model.AssayStepType == assayStepViewModel.AssayStepType)
				{
					_selectedType = assayStepViewModel;
					break;
				}
			}

			// The synchronizer must exist before `CreateCommandList`, because the factory receives
			// it. Its provider lambda reads `_commandsContainer` only when invoked, so the field
			// being unassigned at this point is not read here.
			_commandSelectionSynchronizer = new CommandSelectionSynchronizer<IMethodBuilderCommand>(new CommandSelectionSynchronizerCommandsProvider<IMethodBuilderCommand>(() => _commandsContainer.Commands), this);
			_commandsContainer = new CommandsContainer<IMethodBuilderCommand>(CreateCommandList());

			// Both flow-path variants get the same command type entries, the same container and
			// this instance as their callback; only the concrete type differs by instrument
			// family.
			if (activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato8Needle))
			{
				this.FlowPathViewModel = new FlowPathWith6FlowCellsViewModel(CreateAvailableCommandTypeViewModels(availableCommandTypes), _commandsContainer, true, isGxPMode, isGxPPublished, this);
			}
			else
			{
				this.FlowPathViewModel = new FlowPathWith2FlowCellsViewModel(CreateAvailableCommandTypeViewModels(availableCommandTypes), _commandsContainer, true, isGxPMode, isGxPPublished, this);
			}
		}

		/// <summary>
		/// Wraps each model command and attaches handlers, without selecting anything or refreshing
		/// groups.
		/// </summary>
		private List<IMethodBuilderCommand> CreateCommandList()
		{
			return _assayStepControl.Commands.Select(CreateNewCommand).ToList();
		}

		/// <summary>
		/// Builds the add-command entries in three fixed groups split by separators:
		/// Analyte/Capture/Regeneration/Wash/Poly/InjectAndElute, then
		/// SingleCycleKinetics/Aba/Dual/Enhancement/General, then SolventCorrectionClassic/Wait.
		/// Unavailable types are skipped, but both separators are always added.
		/// </summary>
		private List<CommandTypeViewModel> CreateAvailableCommandTypeViewModels(List<CommandType> availableCommandTypes)
		{
			var commandTypeViewModels = new List<CommandTypeViewModel>();

			var polyCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Analyte, availableCommandTypes);
			if (polyCommandTypeViewModel != null) commandTypeViewModels.Add(polyCommandTypeViewModel);
			polyCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Capture, availableCommandTypes);
			if (polyCommandTypeViewModel != null) commandTypeViewModels.Add(polyCommandTypeViewModel);
			polyCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Regeneration, availableCommandTypes);
			if (polyCommandTypeViewModel != null) commandTypeViewModels.Add(polyCommandTypeViewModel);
			polyCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Wash, availableCommandTypes);
			if (polyCommandTypeViewModel != null) commandTypeViewModels.Add(polyCommandTypeViewModel);
			polyCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Poly, availableCommandTypes, this._polyCommandDisabledTooltip);
			if (polyCommandTypeViewModel != null)
			{
				commandTypeViewModels.Add(polyCommandTypeViewModel);
			}
			// Stored even when null, so `IsAddPolyCommandEnabled` reports false for an unavailable
			// type.
			this._polyCommandTypeViewModel = polyCommandTypeViewModel;

			var injectAndEluteCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.InjectAndElute, availableCommandTypes, _injectAndEluteCommandDisabledToolTip);
			this._injectAndEluteCommandTypeViewModel = injectAndEluteCommandTypeViewModel;
			if (injectAndEluteCommandTypeViewModel != null) commandTypeViewModels.Add(injectAndEluteCommandTypeViewModel);

			commandTypeViewModels.Add(CommandTypeViewModel.CreateSeparator());

			var sampleCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.SingleCycleKinetics, availableCommandTypes);
			if (sampleCommandTypeViewModel != null) commandTypeViewModels.Add(sampleCommandTypeViewModel);
			sampleCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Aba, availableCommandTypes);
			if (sampleCommandTypeViewModel != null) commandTypeViewModels.Add(sampleCommandTypeViewModel);
			sampleCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Dual, availableCommandTypes);
			if (sampleCommandTypeViewModel != null) commandTypeViewModels.Add(sampleCommandTypeViewModel);
			sampleCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Enhancement, availableCommandTypes);
			if (sampleCommandTypeViewModel != null) commandTypeViewModels.Add(sampleCommandTypeViewModel);
			sampleCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.General, availableCommandTypes);
			if (sampleCommandTypeViewModel != null) commandTypeViewModels.Add(sampleCommandTypeViewModel);

			commandTypeViewModels.Add(CommandTypeViewModel.CreateSeparator());

			var loadCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.SolventCorrectionClassic, availableCommandTypes);
			if (loadCommandTypeViewModel != null) commandTypeViewModels.Add(loadCommandTypeViewModel);
			loadCommandTypeViewModel = CreateCommandTypeViewModel(CommandType.Wait, availableCommandTypes);
			if (loadCommandTypeViewModel != null) commandTypeViewModels.Add(loadCommandTypeViewModel);

			return commandTypeViewModels;
		}

		/// <summary>
		/// Returns null for a type not in the available list. Otherwise the entry's command calls
		/// the public `AddNewCommand` with the captured type.
		/// </summary>
		private CommandTypeViewModel CreateCommandTypeViewModel(CommandType commandType, ICollection<CommandType> availableCommandTypes, String disabledTooltip = null)
		{
			if (!availableCommandTypes.Contains(commandType))
			{
				return null;
			}
			return new CommandTypeViewModel(BaseCommand.TypeToString(commandType), new DelegateCommand(() => AddNewCommand(commandType)), disabledTooltip);
		}

		#endregion constructor

		public void Refresh()
		{
			foreach (var command in CommandForms)
			{
				command.UpdateControls();
			}
		}

		/// <summary>
		/// Remembers the selected command's id, then rebuilds every command view model. Each re-add
		/// selects its command, so the last one is selected until the remembered selection is
		/// restored below.
		/// </summary>
		private void RefreshFromModel()
		{
			var selectedCommandId = SelectedCommand?.CommandId;

			_commandsContainer.ClearCommands();
			foreach (var c in _assayStepControl.Commands)
			{
				AddNewCommand(c);
			}

			if (selectedCommandId != null)
			{
				// Restores by id. If no command has that id any more, `SetSelectedCommand` falls
				// back to the first command.
				SetSelectedCommand(CommandForms.FirstOrDefault(cmd => cmd.CommandId == selectedCommandId.Value));
			}
			else
			{
				SetSelectedCommand(null);
			}
		}

		private void SetSelectedCommand(ICommandForm command)
		{
			// Falls back to the first command when the given form is not found; the result is null
			// only when the container is empty.
			var tieCommand = _commandsContainer.Commands.FirstOrDefault(cmd => cmd.CommandForm == command)?.TieCommand ??
							 _commandsContainer.Commands.FirstOrDefault()?.TieCommand;

			if (tieCommand != null)
			{
				tieCommand.IsSelected = true;
			}
			else
			{
				SelectedCommand = null;
			}

			// The flow-path view model is told the selection even when it is null.
			this.FlowPathViewModel.SetSelectedCommand(tieCommand);
		}

		public void UpdatePossibleParentAssaySteps(List<AssayStepViewModel> possibleParents)
		{
			// A step is never offered as its own parent.
			PossibleParentAssaySteps = possibleParents.Where(possibleParent => possibleParent != this).ToList();
		}

		internal void RemoveChild(AssayStepViewModel child)
		{
			// Removing a child can make this step eligible for repetition, because
			// `IsRepetitionPossible` requires no children. `AddChild` does not re-raise this.
			Model.RemoveChildStep(child.Model);
			RaisePropertyChanged(() => IsRepetitionPossible);
		}

		internal void AddChild(AssayStepViewModel child)
		{
			Model.AddChildStep(child.Model);
		}

		public IMethodBuilderCommand AddNewCommand(CommandType type)
		{
			// The model creates the command first; the returned model is then wrapped, appended
			// and selected.
			var newCommand = _assayStepControl.AddCommand(type);
			return AddNewCommand(newCommand);
		}

		private IMethodBuilderCommand AddNewCommand(ICommandModel command)
		{
			// Appends at the end, selects the new command, then refreshes every command name,
			// flow-path usage and method groups.
			var methodBuilderCommand = this.MethodBuilderCommandViewModelFactory.CreateNewMethodBuilderCommand(command, this, this, _commandSelectionSynchronizer);
			AddCommandEventHandlers(methodBuilderCommand);
			_commandsContainer.AddCommand(methodBuilderCommand);
			methodBuilderCommand.TieCommand.IsSelected = true;
			RefreshCommandNames();
			this.FlowPathViewModel.RefreshFlowPathUsage();
			_methodRefresher.RefreshGroups();

			this.FlowPathViewModel.SetSelectedCommand(methodBuilderCommand.TieCommand);
			return methodBuilderCommand;
		}

		/// <summary>
		/// Same as `AddNewCommand`, but inserts at an index and does not refresh flow-path usage.
		/// </summary>
		private IMethodBuilderCommand AddCommandAtPosition(ICommandModel newCommand, Int32 indexOfNewCommand)
		{
			var methodBuilderCommand = this.MethodBuilderCommandViewModelFactory.CreateNewMethodBuilderCommand(newCommand, this, this, _commandSelectionSynchronizer);
			AddCommandEventHandlers(methodBuilderCommand);
			_commandsContainer.InsertCommand(indexOfNewCommand, methodBuilderCommand);
			RefreshCommandNames();
			_methodRefresher.RefreshGroups();
			methodBuilderCommand.TieCommand.IsSelected = true;
			this.FlowPathViewModel.SetSelectedCommand(methodBuilderCommand.TieCommand);

			return methodBuilderCommand;
		}

		public Boolean IsFlowCellInUse(Int32 flowCellNumber)
		{
			// Flow-cell questions are answered from the method-wide in-use and reference lists.
			return Method.UseFlowCells.Contains(flowCellNumber);
		}

		public Boolean IsFlowCellRef(Int32 flowCellNumber)
		{
			return Method.ReferenceFlowCells.Contains(flowCellNumber);
		}

		public Boolean CommandMoved(Int32 fromIndex, Int32 toIndex)
		{
			// Only the model's command order is changed here; names are then refreshed and true is
			// always returned.
			Model.MoveCommand(fromIndex, toIndex, true);
			RefreshCommandNames();
			return true;
		}

		private IMethodBuilderCommand CreateNewCommand(ICommandModel command)
		{
			// Used while building the initial list: wraps the command and attaches handlers, with
			// no selection or refresh.
			var methodBuilderCommand = this.MethodBuilderCommandViewModelFactory.CreateNewMethodBuilderCommand(command, this, this, _commandSelectionSynchronizer);
			AddCommandEventHandlers(methodBuilderCommand);
			return methodBuilderCommand;
		}

		private void AddCommandEventHandlers(IMethodBuilderCommand methodBuilderCommand)
		{
			methodBuilderCommand.CommandForm.OnControlSampleTypeSelected += MethodBuilderCommandOnOnControlSampleTypeSelected;
			// Compatibility is re-evaluated each time handlers are attached, including once per
			// command built in the constructor.
			_methodBuilderMethod?.UpdateCompatibility();
		}

		private void RemoveCommandEventHandlers(IMethodBuilderCommand methodBuilderCommand)
		{
			methodBuilderCommand.CommandForm.OnControlSampleTypeSelected -= MethodBuilderCommandOnOnControlSampleTypeSelected;
		}

		private void MethodBuilderCommandOnOnControlSampleTypeSelected(Object sender, EventArgs eventArgs)
		{
			// Re-raised with this step as the sender and null event args.
			OnControlSampleTypeSelected?.Invoke(this, null);
		}

		public void CommandSelectedChanged(IMethodBuilderCommand command)
		{
			SelectedCommand = command.CommandForm;
		}
		
		/// <summary>
		/// The model makes the copy, and the original is shown as selected in the flow path. The
		/// copy is then inserted right after the original and selected; for example, an original at
		/// index 2 gives a copy at index 3.
		/// </summary>
		public void CopyCommand(ITieCommand tieCommand)
		{
			var index = _commandsContainer.IndexOfCommand(tieCommand);
			var originalCommand = _commandsContainer[index];
			var newCommand = _assayStepControl.AddCopyOfCommand(originalCommand.CommandForm.CommandId);
			FlowPathViewModel.SetSelectedCommand(originalCommand.TieCommand);
			AddCopyOfCommand(originalCommand, newCommand);
		}

		public IMethodBuilderCommand AddCopyOfCaptureAndClearPartially(Guid commandId)
		{
			var commandModel = _assayStepControl.AddCopyOfCaptureAndClearPartially(commandId);
			// `Single` throws if no command, or more than one command, has this id.
			var commandViewModel = this._commandsContainer.Commands.Single(c => c.CommandForm.CommandId == commandId);
			return AddCopyOfCommand(commandViewModel, commandModel);
		}

		private IMethodBuilderCommand AddCopyOfCommand(IMethodBuilderCommand originalCommand, ICommandModel newCommand)
		{
			var originalCommandIndex = _commandsContainer.IndexOfCommand(originalCommand);
			var indexOfNewCommand = originalCommandIndex + 1;
			return AddCommandAtPosition(newCommand, indexOfNewCommand);
		}
		
		public void RemoveCommand(ITieCommand tieCommand)
		{
			RemoveCommand(tieCommand, true, true);
		}

		/// <summary>
		/// With `removeFromModel` false only the view model is removed, leaving the model's command
		/// in place. Selection is only moved when the removed command was selected and
		/// `removeFromModel` is true. For example, removing index 3 of 5 selects the command now at
		/// index 2.
		/// </summary>
		public void RemoveCommand(ITieCommand tieCommand, Boolean refreshNames, Boolean removeFromModel)
		{
			var index = _commandsContainer.IndexOfCommand(tieCommand);
			var viewModelToRemove = _commandsContainer[index];
			if (removeFromModel)
			{
				// Deselected before removal so the selection does not stay on a command that is
				// gone.
				viewModelToRemove.TieCommand.IsSelected = false;
				_assayStepControl.RemoveCommand(viewModelToRemove.CommandForm.CommandId);
			}

			_commandsContainer.RemoveCommand(viewModelToRemove);
			if (refreshNames)
			{
				RefreshCommandNames();
			}

			_methodRefresher.RefreshGroups();
			_methodBuilderMethod?.UpdateCompatibility();
			// Returns early when the removed command was not the selected one; flow-path usage is
			// then not refreshed here.
			if (this.SelectedCommand != viewModelToRemove.CommandForm)
			{
				return;
			}

			if (_commandsContainer.Commands.Count == 0)
			{
				// no items: set current Command Form to null
				this.SelectedCommand = null;
			}
			else if ((_commandsContainer.Commands.Count == 1 || index == 0) && removeFromModel)
			{
				// removed first: select new first
				this._commandsContainer.Commands[0].TieCommand.IsSelected = true;
			}
			else
			{
				if (removeFromModel)
				{
					// removed another: select next
					this._commandsContainer.Commands[index - 1].TieCommand.IsSelected = true;
				}
			}

			this.FlowPathViewModel.RefreshFlowPathUsage();
		}

		private void RemoveAllCommands(Boolean removeFromModel)
		{
			// Removes the first command until none remain. Names are not refreshed per removal,
			// while groups are. Flow-path usage is refreshed once more at the end.
			while (_commandsContainer.Commands.Count > 0)
			{
				RemoveCommand(_commandsContainer.Commands[0].TieCommand, false, removeFromModel);
			}
			this.FlowPathViewModel.RefreshFlowPathUsage();
		}

		public void MoveChildStep(Int32 fromIndex, Int32 toIndex)
		{
			Model.MoveChildStep(fromIndex, toIndex);
		}

		private void RefreshCommandNames()
		{
			foreach (var methodBuilderCommand in _commandsContainer.Commands)
			{
				methodBuilderCommand.TieCommand.RefreshCommandName();
			}
		}

		public void FlowPathChanged(Object sender)
		{
			// Null-conditional because `FlowPathViewModel` is assigned last in the constructor.
			FlowPathViewModel?.RefreshFlowPathUsage();
		}

		public void SetSelectedParentAssayStep(AssayStepViewModel content)
		{
			// Writes the field directly: no `SelectedParentAssayStepChanged` event is raised and
			// the list-update guard is bypassed.
			_selectedParentAssayStep = content;
			RaisePropertyChanged(() => SelectedParentAssayStep);
		}

		public void RefreshFlowPaths()
		{
			this.FlowPathViewModel.RefreshFlowPathUsage();
		}

		private void RaiseSelectedParentAssayStepChanged(AssayStepViewModel currentAssayStepViewModel, AssayStepViewModel selectedParentAssayStep)
		{
			SelectedParentAssayStepChanged?.Invoke(this, new SelectedParentAssayStepEventArgs() { CurrentParentAssayStepViewModel = currentAssayStepViewModel, NewParentAssayStepViewModel = selectedParentAssayStep });
		}

		public override void TriggerHasErrorUpdate()
		{
			// Forwards the error refresh to every tie command.
			foreach (var tieCommand in TieCommands)
			{
				tieCommand.TriggerHasErrorUpdate();
			}
		}

		/// <summary>
		/// On disposal, command view models are removed without touching the model. Parent
		/// references and the selected command are then cleared, and the base is always disposed,
		/// even on repeat calls.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					if (TieCommands != null)
					{
						RemoveAllCommands(false);
					}
					else if (CommandForms != null)
					{
						foreach (var methodBuilderCommand in _commandsContainer.Commands)
						{
							RemoveCommandEventHandlers(methodBuilderCommand);
							methodBuilderCommand.Dispose();
						}
					}
				}

				_selectedParentAssayStep = null;
				_possibleParentAssaySteps = null;
				SelectedCommand = null;

				_isDisposed = true;
			}

			base.Dispose(disposing);
		}
	}
}
