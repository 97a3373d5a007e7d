/*
 * Eight-channel checkpoint table that can mirror limit edits across flow channels. While the "same
 * limits" mode is on, an edit to a low or high limit of one cell is copied to the matching used
 * cell in every other channel. Turning the mode on copies the first channel's limits into all
 * channels and leaves only the first channel editable. The kind of limit last edited is kept in
 * _lastChangedLimit and handed to each cell whenever read-only state is recomputed.
 */
using System.Linq;
using System.Linq.Expressions;

using Solrato.Platform20.Common.ActionHistory.ViewModels;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionPending.ViewModels
{
	public class CheckPointTable8ChannelsViewModel : CheckPointTableViewModel
	{
		#region private fields

		private LastChangedLimit _lastChangedLimit;

		private bool _isSameLimitsForAllChannels;

		#endregion

		#region public properties

		/// <summary>
		/// Flow cell number 1, read and written through the base helpers; the setter returns early
		/// when the value is unchanged, so no notification is raised for a no-op assignment.
		/// </summary>
		public bool IsFlowCell1Used
		{
			get => GetIsFlowCellUsed (1);
			set 
			{
				if(value == IsFlowCell1Used) return;

				SetIsFlowCellUsed (1, value);

				RaisePropertyChanged(() => IsFlowCell1Used);
			}
		}

		public bool IsFlowCell2Used
		{
			get => GetIsFlowCellUsed (2);
			set 
			{
				if(value == IsFlowCell2Used) return;

				SetIsFlowCellUsed (2, value);

				RaisePropertyChanged(() => IsFlowCell2Used);
			}
		}

		/// <summary>
		/// returns whether the same limits are used for all flow channels
		/// </summary>
		public bool IsSameLimitsForAllFlowChannels
		{ 
			get => _isSameLimitsForAllChannels;
			// The setter does not compare against the old value, so every assignment, the
			// constructor's included, recomputes read-only state and, in same-for-all mode,
			// overwrites every channel's limits with the first channel's.
			set 
			{ 
				_isSameLimitsForAllChannels = value;
				UpdateIsReadOnly ();
			}
		}

		#endregion

		#region constructor

		public CheckPointTable8ChannelsViewModel (ImmobilizationCheckpoint immobilizationCheckpoint, IInstrumentActivityQueuedRequest instrumentActivityListItem, ICheckPointTableViewModelCallback callback) 
			: base(immobilizationCheckpoint, instrumentActivityListItem, callback)
		{
			// Starting in mirror mode means that at construction the other channels take the first
			// channel's limits and are locked.
			IsSameLimitsForAllFlowChannels = true;
		}

		#endregion

		#region protected methods

		protected override void LimitChanged(short flowChannel, short flowCell, string limit, LastChangedLimit lastChangedLimit)
		{
			// Stored before the early return so that a later read-only recomputation knows which
			// limit was edited even while mirroring is off.
			_lastChangedLimit = lastChangedLimit;

			if(!IsSameLimitsForAllFlowChannels)
				return;

			// Example: editing the high limit of cell 2 in channel 3 sets HighLimit on cell 2 of
			// every other channel where that cell is used; unused cells keep their values, and a
			// LastChangedLimit matching neither case changes nothing.
			foreach (var flowChannelelem in FlowChannelList.Where(c => c.FlowChannel != flowChannel))
			{
				foreach (var flowCellElem in flowChannelelem.FlowCellList.Where(f => f.FlowCell == flowCell && f.IsFlowCellUsed))
				{
					switch (lastChangedLimit)
					{
						case LastChangedLimit.Low:
							flowCellElem.LowLimit = limit;
							break;
						case LastChangedLimit.High:
							flowCellElem.HighLimit = limit;
							break;
					}
				}
			}
		}

		private void UpdateIsReadOnly()
		{
			if(!_isSameLimitsForAllChannels)
			{ 
				UpdateIsReadOnlyNotSameForAll ();
			}
			else
			{ 
				UpdateIsReadOnlySameForAll ();
			}

		}

		/// <summary>
		/// Unlocks every cell in every channel.
		/// </summary>
		private void UpdateIsReadOnlyNotSameForAll()
		{
			foreach(var channel in FlowChannelList)
			{ 
				foreach(var flowCell in channel.FlowCellList)
				{ 
					flowCell.SetIsReadOnly (false, _lastChangedLimit);
				}
			}
		}

		private void UpdateIsReadOnlySameForAll()
		{ 
			// flowCell1 holds the first channel, not a cell; on an empty list it is null and the
			// loops below do nothing.
			var flowCell1 = FlowChannelList.FirstOrDefault ();
			foreach(var channel in FlowChannelList)
			{ 
				// copy limits from the first flow channel
				if(flowCell1 != null)
				{ 
					// Cells are paired by index, so cell i of each channel receives cell i's
					// limits from the first channel; the first channel copies onto itself.
					for(var i = 0; i < channel.FlowCellList.Count; i += 1)
					{ 
						var f = channel.FlowCellList [i];
						var f1 = flowCell1.FlowCellList [i];

						f.LowLimit = f1.LowLimit;
						f.HighLimit = f1.HighLimit;
					}
				}

				foreach(var flowCell in channel.FlowCellList)
				{ 
					// Only the first channel's cells stay editable, since it is the one whose
					// edits are mirrored.
					flowCell.SetIsReadOnly (channel != flowCell1, _lastChangedLimit);
				}
			}
		}

		#endregion
	}
}
