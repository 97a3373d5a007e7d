/*
 * View model for a pending immobilization checkpoint that waits for user input. It picks an
 * eight-channel or one-channel checkpoint table from the instrument type and registers itself as
 * that table's callback. Activate wraps the checkpoint data in session parameters and hands them
 * to the control software together with a deferred start action. ActivateCommand is enabled only
 * while the request needs input, the table has no errors and at least one limit is valid.
 */
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Models;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ActionHistory.ViewModels;


namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
	public sealed class InstrumentActionPendingImmobilizationCheckpointViewModel : ValidationBase, ICheckPointTableViewModelCallback
	{
		#region private fields

		private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
		private readonly IControlSoftware _controlSoftware;
		private readonly IImmobilizationCheckpointDataProvider _immobilizationCheckpointDataProvider;

		#endregion

		#region public properties

		public IImmobilizationLevelProvider ImmobilizationLevelProvider { get; }

		/// <summary>
		/// Read from the provider on each access; the table receives the value current at
		/// construction.
		/// </summary>
		public ImmobilizationCheckpoint ImmobilizationCheckpoint => _immobilizationCheckpointDataProvider.ImmobilizationCheckpoint;

		public CheckPointTableViewModel CheckPointTableViewModel{ get; set; }

		public DelegateCommand ActivateCommand { get; }

		#endregion

		#region constructor

		public InstrumentActionPendingImmobilizationCheckpointViewModel(
			IInstrumentActivityQueuedRequest instrumentActivityListItem,
			IControlSoftware controlSoftware,
			IImmobilizationLevelProvider immobilizationLevelProvider,
			IImmobilizationCheckpointDataProvider immobilizationCheckpointDataProvider)
		{
			var is8Channels = false;
			_instrumentActivityListItem = instrumentActivityListItem;
			_controlSoftware = controlSoftware;
			ImmobilizationLevelProvider = immobilizationLevelProvider;
			_immobilizationCheckpointDataProvider = immobilizationCheckpointDataProvider;
			// A null Instrument is treated as eight-channel, and the short-circuit keeps
			// CurrentInstrument from being read in that case.
			if (_controlSoftware.Instrument == null ||
				(_controlSoftware.Instrument.CurrentInstrument.Type == InstrumentType.Solrato8K || _controlSoftware.Instrument.CurrentInstrument.Type == InstrumentType.Solrato8KPlus))
			{
				// 8 Channels
				CheckPointTableViewModel = new CheckPointTable8ChannelsViewModel(ImmobilizationCheckpoint, instrumentActivityListItem, this);
				is8Channels = true;
			}
			else
			{
				// 1 Channel 
				CheckPointTableViewModel = new CheckPointTable1ChannelViewModel(ImmobilizationCheckpoint, instrumentActivityListItem, this);
			}

			ActivateCommand = new DelegateCommand(Activate, CanActivate);
			if(is8Channels)
			{ 
				// For eight-channel tables, flow cell 1 starts switched off.
				CheckPointTableViewModel.SetIsFlowCellUsed (1, false);
			}
		}

		#endregion

		#region public methods

		public void UpdateUserControls()
		{
			ActivateCommand.RaiseCanExecuteChanged();
			CheckPointTableViewModel.UpdateUserControls();
		}

		#endregion

		#region private methods

		private void Activate()
		{ 
			// The start action does not run here; whoever invokes it recalculates the checkpoint
			// from the pending values at that time, then returns Running if the checkpoint is
			// blocking and Ready otherwise.
			var sessionParameters = new InstrumentActivityParametersImmobilizationCheckpoint(_immobilizationCheckpointDataProvider,
				new InstrumentActionParametersImmobilizationCheckpointStartAction(() =>
				{
					ImmobilizationCheckpointCalculator.UpdateFromPending (ImmobilizationCheckpoint, ImmobilizationLevelProvider);
					return ImmobilizationCheckpoint.IsBlocking ? InstrumentActivityState.Running : InstrumentActivityState.Ready;
				}));		
			_controlSoftware.CompleteImmobilizationCheckpointWithUserInput (_instrumentActivityListItem.RequestId, sessionParameters);
			// Re-evaluates the command and the table controls after the input has been handed
			// over.
			ActivateCommand.RaiseCanExecuteChanged();
			CheckPointTableViewModel.UpdateUserControls();
		}

		private bool CanActivate()
		{ 
			// Evaluated in order, so the table is only checked while the request still needs
			// input.
			return _instrumentActivityListItem.InstrumentActivityNeedsUserInput() 
				&& !CheckPointTableViewModel.AnyHasErrors() 
				&& CheckPointTableViewModel.AnyHasValidLimit(); 
		}

		#endregion

		#region public methods

		/// <summary>
		/// Refreshes only the command, not the table controls, unlike UpdateUserControls.
		/// </summary>
		public void SettingsChanged()
		{ 
			ActivateCommand.RaiseCanExecuteChanged ();
		}

		#endregion
	}
}
