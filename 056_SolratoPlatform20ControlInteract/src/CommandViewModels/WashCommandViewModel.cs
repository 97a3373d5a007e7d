/*
 * Backs the wash command form in an interactive run. The constructor builds a use-running-buffer
 * switch, an optional solution parameter, a one-row solution table and a hotel position view
 * model, all sharing one validation router. UseRunningBufferChangedCallback holds this view model,
 * so changing the switch toggles the positioning controls. Turning the switch off also sets a new
 * position and rebuilds the hotel position view model. Revalidate refreshes the run's cycle
 * instances and parameter model before the base validation runs.
 */
using System;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.Table;
using Solrato.Platform20.Control.CommandsBusiness;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels.CommandViewModels
{
	internal sealed class WashCommandViewModel : CommandBaseViewModel
	{
		private readonly InteractiveRunModel _interactiveRunModel;
		/// <summary>
		/// Mirrors the inverse of the running-buffer switch: hidden while the buffer is used, shown
		/// otherwise.
		/// </summary>
		private bool _isPositioningControlsVisible;

		public bool IsPositioningControlsVisible
		{
			get { return _isPositioningControlsVisible; }
			// Raises PropertyChanged on every set, even when the value is unchanged.
			set
			{
				_isPositioningControlsVisible = value;
				RaisePropertyChanged(nameof (IsPositioningControlsVisible));
			}
		}

		public BooleanParameterViewModel UseRunningBufferViewModel { get; }

		public InteractiveRunTableViewModel TableViewModel { get; }

		public SolutionParameterViewModel SolutionViewModel { get; }

		public WashCommandViewModel(InteractiveRunCommandModel interactiveRunCommandModel,
			InteractiveRunModel interactiveRunModel, IInteractiveRunCommandViewModelCallback interactiveRunCommandCallback,
			ICommandCommentViewModel commandCommentViewModel, bool isReadOnly)
			: base(WellColor.WashWellColor, default(LockState), null, interactiveRunCommandModel.FlowPathModel,
				interactiveRunCommandModel, null, interactiveRunCommandCallback, commandCommentViewModel, isReadOnly)
		{
			_interactiveRunModel = interactiveRunModel;

			var parameterViewModelsFactory = new ParameterViewModelsFactory(interactiveRunCommandModel.ValidationRouter,
				LockState.UnlockedUnlockable, new NullControlsHandler(false));

			var parameterCellFactory = new ParameterCellFactory(interactiveRunCommandModel.TableParameterModels,
				parameterViewModelsFactory);

			var useRunningBufferParameter =
				interactiveRunCommandModel.CommandParameters.GetParameter<bool>(ParameterIds.UseRunningBuffer);

			// The change callback is built with this instance, so switch changes write straight
			// back to this view model.
			UseRunningBufferViewModel = parameterViewModelsFactory.CreateBooleanParameter(interactiveRunCommandModel.CommandParameterModels.CreateBooleanParameter(ParameterIds.UseRunningBuffer),
				new UseRunningBufferChangedCallback(this, interactiveRunCommandModel, interactiveRunModel).ValueChanged);
			// Registers this view model with the router under the switch's parameter key.
			interactiveRunCommandModel.ValidationRouter.Register(UseRunningBufferViewModel.ParameterKey, this);

			// The callback only runs on later changes, so the starting visibility must be set here
			// from the current value, e.g. true gives hidden controls.
			IsPositioningControlsVisible = !UseRunningBufferViewModel.Value;

			// If building the solution parameter throws, the exception is swallowed and
			// SolutionViewModel stays null.
			try
			{
				SolutionViewModel =
					parameterViewModelsFactory.CreateSolutionParameter(
						interactiveRunCommandModel.InjectFirstChannelModels.CreateSolutionParameterAllowingEmpty(ParameterIds.Solution));
			}
			catch (Exception)
			{
			}

			// The row gets an inverted view of the use-running-buffer parameter (both directions
			// negate), so true in the parameter reads as false for the row.
			var tableRowDescriptors = new ITableRowDescriptor[]
			{
				new TableRowDescriptor<SolutionParameterModel>("Solution",
					ParameterIds.Solution,
					useRunningBufferParameter.Transform(value => !value, value => !value),
					new InjectRowIdentifier(PositionRowType.Injector))
			};

			TableViewModel = new InteractiveRunTableViewModel(interactiveRunCommandModel.ValidationRouter,
				tableRowDescriptors, interactiveRunCommandModel.Channels,
				parameterCellFactory, interactiveRunCommandModel.CommandUniqueId);

			// Built from the position parameter of the first inject channel; the callback rebuilds
			// it the same way.
			HotelPositionViewModel = new HotelPositionViewModel(interactiveRunCommandModel, interactiveRunModel,
				interactiveRunCommandModel.InjectFirstChannelParameters.GetParameter<InjectPosition>(ParameterIds.Position),
				isReadOnly);
		}

		public override void Revalidate()
		{
			// Cycle instances and the parameter model are refreshed first, so the base validation
			// sees current data.
			_interactiveRunModel.Method.RefreshCycleInstances();

			_interactiveRunModel.ParameterModel.Refresh();

			base.Revalidate();
		}
	}

	/// <summary>
	/// Reacts to the use-running-buffer switch. It writes back into the wash view model and
	/// rebuilds its hotel position view model when needed.
	/// </summary>
	internal sealed class UseRunningBufferChangedCallback : IValueChangedCallback<bool>
	{
		private readonly WashCommandViewModel _washCommandViewModel;
		private readonly InteractiveRunCommandModel _interactiveRunCommandModel;
		private readonly InteractiveRunModel _interactiveRunModel;

		public UseRunningBufferChangedCallback(WashCommandViewModel washCommandViewModel,
			InteractiveRunCommandModel interactiveRunCommandModel,
			InteractiveRunModel interactiveRunModel)
		{
			_washCommandViewModel = washCommandViewModel;
			_interactiveRunCommandModel = interactiveRunCommandModel;
			_interactiveRunModel = interactiveRunModel;
		}

		public void ValueChanged(bool newValue)
		{
			if (newValue)
			{
				// Only the controls are hidden; the stored position and hotel position view model
				// are left as they are.
				_washCommandViewModel.IsPositioningControlsVisible = false;
			}
			else
			{
				// We must set new position BEFORE recreating VM which uses the new position
				_interactiveRunCommandModel.SetNewPosition();
				// Setting visibility before the rebuild means the controls appear while the view
				// model is replaced.
				_washCommandViewModel.IsPositioningControlsVisible = true;
				RecreateHotelPositionViewModel();
			}
		}

		private void RecreateHotelPositionViewModel()
		{
			// Reads the position parameter afresh, so it picks up the value from SetNewPosition.
			// The read-only flag comes from the run model, not the constructor argument.
			_washCommandViewModel.HotelPositionViewModel = new HotelPositionViewModel(_interactiveRunCommandModel,
				_interactiveRunModel,
				_interactiveRunCommandModel.InjectFirstChannelParameters.GetParameter<InjectPosition>(ParameterIds.Position),
				_interactiveRunModel.IsReadOnly);
		}
	}
}
