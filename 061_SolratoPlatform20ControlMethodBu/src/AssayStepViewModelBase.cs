/*
 * Wraps an AssayStep model and the Method that owns it for editing, passing edits through to the
 * model and raising change notifications for the properties that depend on them. The Name setter
 * hands the value to SetViewModelStringProperty with a model setter and the VerifySolutionName
 * validator, then notifies the step-queue callback if one is set. Description builds a summary
 * from the model's recurrence fields. The GxP flags combine the model's lock with a mode flag and
 * a published flag, both fixed at construction. Disposal clears the selected command once, then
 * calls the base.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderModel;
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	/// <summary>
	/// Base class for view models of all assaysteps.
	/// </summary>
	public abstract class AssayStepViewModelBase : ValidationBase, IStepQueueItemContentViewModel
	{
		#region Private Members

		/// <summary>
		/// Guards Dispose so the cleanup runs only on the first call.
		/// </summary>
		private bool _isDisposed = false;

		private ICommandForm _selectedCommand;

		#endregion

		#region Properties

		protected Method Method { get; }

		public AssayStep Model { get; }

		public IStepItemContentViewModelCallback StepContentItemViewModelCallback
		{
			get;
			set;
		}

		public ActiveConfigurations ActiveConfigurations { get; }

		private string _name;
		public string Name
		{
			get => _name;
			set
			{
				// The lambdas tell the helper which property to notify, how to write the model
				// name and which rule to check it against.
				SetViewModelStringProperty(
					value,
					out _name,
					() => Name,
					v => Model.Name = v,
					v => Model.VerifySolutionName().Validate(v),
					shallValidate: true,
					trimValueSatToModel: true);

				// The callback is optional. During construction it is still null, so the initial
				// Name assignment notifies no one.
				if (StepContentItemViewModelCallback != null)
					StepContentItemViewModelCallback.NameChanged();
			}
		}


		public string Comment1 => string.Empty;

		public string Comment2 => string.Empty;


		private bool _isSelected = false;
		public virtual bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				// An unchanged value returns early, so TriggerHasErrorUpdate runs only on a real
				// change. This setter raises no PropertyChanged itself.
				if (_isSelected == value) return;
				_isSelected = value;

				TriggerHasErrorUpdate();
			}
		}

		public string Description
		{
			get
			{
				// The result is computed on each read and raises no notification of its own.
				// Example: First and Last set, Every recurrence with Every 1 gives "First/Every 1
				// cycle/Last". Distribute 3 with neither First nor Last gives "Distribute 3".
				var stringBuilder = new StringBuilder();
				if (Model.First)
				{
					stringBuilder.Append("First/");
				}
				if (Model.RecurrenceType == RecurrenceType.Every)
				{
					stringBuilder.Append("Every " + Model.Every.ToString(CultureInfo.CurrentCulture));
					stringBuilder.Append(Model.Every == 1 ? " cycle" : " cycles");
				}
				else
				{
					stringBuilder.Append("Distribute " + Model.Distribute.ToString(CultureInfo.CurrentCulture));
				}
				if (Model.Last)
				{
					stringBuilder.Append("/Last");
				}

				return stringBuilder.ToString();
			}
		}

		public ICommandForm SelectedCommand
		{
			get => _selectedCommand;
			set
			{
				// Compares by reference, so a different instance that compares equal still counts
				// as a change.
				if (ReferenceEquals(_selectedCommand, value)) return;
				_selectedCommand = value;
				RaisePropertyChanged(() => SelectedCommand);

				// These properties are computed from SelectedCommand and must be re-notified
				// whenever it changes.
				RaisePropertyChanged(() => IsAnyCommandSelected);
				RaisePropertyChanged(() => IsAny6FlowCellsCommandSelected);
			}
		}

		public bool IsAnyCommandSelected => SelectedCommand != null;

		/// <summary>
		/// True only when a command is selected and the active configurations contain the
		/// instrument family checked here.
		/// </summary>
		public bool IsAny6FlowCellsCommandSelected =>
			IsAnyCommandSelected &&
			ActiveConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato8Needle);

		public static int MaxTextFieldLength => 50;

		public virtual bool IsGxPLocked
		{
			get { return Model.IsGxPLocked; }
			set
			{
				// The lock is stored on the model. The two derived lock flags read IsGxPLocked, so
				// they are re-notified too.
				if (Model.IsGxPLocked == value) return;
				Model.IsGxPLocked = value;
				RaisePropertyChanged(() => IsGxPLocked);
				RaisePropertyChanged(() => IsGxPMarkedForLocking);
				RaisePropertyChanged(() => IsGxPLockedForUser);
			}
		}

		public bool IsTemperatureStep => false;

		public bool IsEditable { get; protected set; }

		/// <summary>
		/// Example: locked in GxP mode but not published means the step is marked for locking but
		/// not locked for the user.
		/// </summary>
		public bool IsGxPLockedForUser => IsGxPLocked && IsGxPMode && IsGxPPublished;

		public bool IsGxPMode { get; }

		public bool IsGxPPublished { get; }

		public bool IsGxPMarkedForLocking => IsGxPLocked && IsGxPMode;
		#endregion

		protected AssayStepViewModelBase(
			Method method,
			AssayStep model,
			ActiveConfigurations activeConfigurations,
			bool isGxPMode,
			bool isGxPPublished)
		{
			Method = method;
			Model = model;
			ActiveConfigurations = activeConfigurations;
			IsGxPMode = isGxPMode;
			IsGxPPublished = isGxPPublished;
			// Goes through the setter, so the initial model name is validated and written back to
			// the model.
			Name = model.Name;
		}

		#region IStepQueueItemContentViewModel Members

		public void StepItemSelected(object sender)
		{
		}

		public void UpdateUsedFlowCells()
		{
		}

		public void DisposeCycleInLigandTableLogicProvider()
		{
		}

		/// <summary>
		/// An empty virtual hook that subclasses can override. IsSelected calls it on every change.
		/// </summary>
		public virtual void TriggerHasErrorUpdate()
		{
		}
		#endregion

		#region IDisposable Members

		protected override void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				if (disposing)
				{
					// Goes through the setter, so the dependent selection properties are notified
					// as the command is cleared.
					SelectedCommand = null;
				}

				_isDisposed = true;
			}

			// The base is called on every Dispose, including repeated calls.
			base.Dispose(disposing);
		}

		#endregion

	}
}
