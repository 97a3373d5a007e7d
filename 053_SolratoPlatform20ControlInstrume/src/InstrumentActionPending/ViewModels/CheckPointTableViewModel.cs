/*
 * Groups an immobilization checkpoint's spots by flow channel into one view model per channel, and
 * serves as callback for those channel view models. A limit edit in a channel first reports a
 * settings change to the owner's callback, then calls an overridable hook. Flow-cell usage is set
 * by cell number across all channels at once. The table also reports whether any cell has errors
 * or a valid limit, and whether the activity is still editable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
	public class CheckPointTableViewModel : ValidationBase, IImmobilizationCheckpointFlowChannelViewModelCallback
	{
		public IReadOnlyList<ImmobilizationCheckpointFlowChannelViewModel> FlowChannelList { get; private set; }

		private readonly IInstrumentActivityQueuedRequest _instrumentActivityListItem;
		private readonly ICheckPointTableViewModelCallback _callback;

		public bool IsActivated
		{
			// Activated once the queued activity no longer needs user input.
			get { return (!_instrumentActivityListItem.InstrumentActivityNeedsUserInput()); }
		}

		public CheckPointTableViewModel(ImmobilizationCheckpoint immobilizationCheckpoint, IInstrumentActivityQueuedRequest instrumentActivityListItem, ICheckPointTableViewModelCallback callback)
			                                                              
		{
			_instrumentActivityListItem = instrumentActivityListItem;
			_callback = callback;

			// GroupBy keeps channels in the order their first spot appears, so index 0 is the
			// first spot's channel, not necessarily the lowest channel number.
			FlowChannelList = (from fc in immobilizationCheckpoint.Spots.GroupBy(m => m.FlowChannel)
				select new ImmobilizationCheckpointFlowChannelViewModel(this, fc.ToList())).ToList();
		}

		/// <summary>
		/// The getter returns a new object on every read, so raising the change gives bound views a
		/// different value. The setter ignores its value and only raises the notification.
		/// </summary>
		public object ClearCellSelection
		{
			get { return new object(); }
			set { RaisePropertyChanged("ClearCellSelection"); }
		}

		protected bool GetIsFlowCellUsed(short flowCell)
		{
			// Reads only the first channel, relying on every channel having the same cells. First
			// throws if that cell number is absent there.
			return FlowChannelList[0].FlowCellList.First(m => m.FlowCell == flowCell).IsFlowCellUsed;
		}

		public void SetIsFlowCellUsed(short flowCell, bool value)
		{
			foreach (var channelViewModel in FlowChannelList)
			{
				// Matching cells in every channel get the same value, which keeps usage in step
				// across channels. The owner callback fires once afterwards, even if no cell
				// matched.
				foreach (var flowCellViewModel in channelViewModel.FlowCellList.Where(f => f.FlowCell == flowCell))
				{
					flowCellViewModel.IsFlowCellUsed = value;
				}
			}
			_callback.SettingsChanged();
		}

		public void UpdateUserControls()
		{
			RaisePropertyChanged(() => IsActivated);
			RaisePropertyChanged("ClearCellSelection");
		}

		void IImmobilizationCheckpointFlowChannelViewModelCallback.LowLimitChanged(short flowChannel, short flowCell, string lowLimit)
		{
			_callback.SettingsChanged();
			// The owner callback runs before the hook, so the owner learns of the change before
			// any subclass reacts.
			LimitChanged(flowChannel, flowCell, lowLimit, LastChangedLimit.Low);
		}

		void IImmobilizationCheckpointFlowChannelViewModelCallback.HighLimitChanged(short flowChannel, short flowCell, string highLimit)
		{
			_callback.SettingsChanged();
			LimitChanged(flowChannel, flowCell, highLimit, LastChangedLimit.High);
		}

		/// <summary>
		/// Empty here; subclasses override it to react to an edited limit and to which side was
		/// last changed.
		/// </summary>
		protected virtual void LimitChanged(short flowChannel, short flowCell, string limit, LastChangedLimit lastChangedLimit)
		{
		}

		public bool AnyHasErrors()
		{
			return FlowChannelList.SelectMany(c => c.FlowCellList)
				.Any(f => f.HasErrors);
		}

		public bool AnyHasValidLimit()
		{
			return FlowChannelList.SelectMany(c => c.FlowCellList)
				.Any(f => f.HasValidLimit);
		}
	}
}
