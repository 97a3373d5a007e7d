/*
 * Builds a view model for one channel from a group of chip spots keyed by channel number. The key
 * becomes Channel, and each spot, ordered by its Spot.FlowCell value, is wrapped in a
 * FlowCellViewModel and appended to a private observable list. Setting Channel raises a
 * property-changed notification every time, even when the value has not changed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class ChannelViewModel : PropertyChangedNotifier
    {
        #region Constructor

        public ChannelViewModel()
        {
            _flowCellList = new ObservableCollection<FlowCellViewModel>();
        }


        /// <summary>
        /// Chains to the parameterless constructor first so the list exists before items are added.
        /// A null group throws ArgumentNullException before Channel is set.
        /// </summary>
        public ChannelViewModel(IGrouping<short, ChipSpot> channelGroup)
            : this()
        {
            if (channelGroup == null)
            {
                throw new ArgumentNullException("channelGroup");
            }

            Channel = channelGroup.Key;

            // OrderBy sorts ascending and is stable, so spots that share a FlowCell value keep
            // their order within the group.
            foreach (var chipspot in channelGroup.OrderBy(x => x.Spot.FlowCell))
            {
                var fcViewModel = new FlowCellViewModel(chipspot);
                _flowCellList.Add(fcViewModel);
            }
        }

        #endregion

        #region Data Members

        private short _channel;

        
        
        #endregion

        #region Properties

        public short Channel
        {
            get { return _channel; }
            set
            {
                _channel = value;
                RaisePropertyChanged(() => Channel);
            }
        }

        private ObservableCollection<FlowCellViewModel> _flowCellList;
        
        #endregion
    }
}
