/*
 * Narrows the checkpoint table to a single flow channel and exposes that channel's flow cells
 * directly.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
	public class CheckPointTable1ChannelViewModel: CheckPointTableViewModel
	{
		public CheckPointTable1ChannelViewModel(ImmobilizationCheckpoint immobilizationCheckpoint, IInstrumentActivityQueuedRequest instrumentActivityListItem,  ICheckPointTableViewModelCallback callback)
			                                                              
			: base(immobilizationCheckpoint, instrumentActivityListItem, callback)
		{
		}

		/// <summary>
		/// Reads the channel of the first spot, since grouping keeps first-appearance order. Throws
		/// if the checkpoint has no spots, because the grouped list is then empty.
		/// </summary>
		public IReadOnlyList<ImmobilizationCheckpointFlowCellViewModel> FlowCellList
		{
			get { return FlowChannelList[0].FlowCellList; }
		}
	}
}
