/*
 * Ligand table for the two-flow-cell layout. It groups the shared flow cells into eight
 * ChannelViewModels by ChannelId. Included status, molecular weight display and copy-to-all are
 * all read from and written to ILigandTableLogicProvider under this table's cycle id, with nothing
 * stored locally. The provider's update event triggers a fresh IncludedStatus notification.
 */
namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
    using Solrato.Platform20.Control.Common;
    using Solrato.Platform20.Control.Immobilization.Business;

    public class LigandTableWith2FlowCellsViewModel : LigandTableViewModelBase
    {
        private readonly int _cycleId;

        public ObservableCollection<ChannelViewModel> ChannelCollection { get; }
        private ILigandTableLogicProvider LigandTableLogic { get; }

        /// <summary>
        ///     Gets or sets whether all channels are included in the cycle.
        /// </summary>
        public bool? IncludedStatus
        {
            // The provider may return null, letting a bound tri-state checkbox show a mixed state.
            get { return LigandTableLogic.IsAllChannelsUsedInCycle(_cycleId); }
            // The setter maps both null and false to false, so clearing a mixed state excludes all
            // channels.
            set { LigandTableLogic.SetAllChannelsInCycle(_cycleId, value == true); }
        }

        public override bool IsAddMolecularWeights
        {
            get { return LigandTableLogic.GetShowMolecularWeight(); }
            set
            {
                LigandTableLogic.SetShowMolecularWeight(value);
                // The notification is raised by hand because the value lives in the provider.
                RaisePropertyChanged(() => IsAddMolecularWeights);
            }
        }

        public bool IsCheckedSameLigandForAllChannels
        {
            get { return LigandTableLogic.GetCopyToAllForCycle(_cycleId); }
            set { LigandTableLogic.SetCopyToAllForCycle(_cycleId, value); }
        }

        public LigandTableWith2FlowCellsViewModel(AssayStepImmobilization assayStep, ObservableCollection<FlowCellViewModel> flowCellsCollection,
            LockState lockState, ILigandTableLogicProvider ligandTabelLogicProvider, int cycleId)
            :base(flowCellsCollection, lockState, assayStep)
        {
            ChannelCollection = new ObservableCollection<ChannelViewModel>();
            LigandTableLogic = ligandTabelLogicProvider;
            _cycleId = cycleId;
            CreateChannelViewModels(flowCellsCollection, ligandTabelLogicProvider);
            // Subscribing here means the provider holds a reference to this view model through the
            // handler.
            LigandTableLogic.LigandTableLogicUpdate += UpdateFromModel;
        }

        private void UpdateFromModel(object sender, EventArgs args)
        {
            RaisePropertyChanged(() => IncludedStatus);
        }

        private void CreateChannelViewModels(ObservableCollection<FlowCellViewModel> flowCellsCollection, ILigandTableLogicProvider ligandTabelLogicProvider)
        {
            const int channnelIdMin = 1;
            const int channnelIdMax = 8;
            // All eight channels are always created. For example, if flow cells exist only in
            // channels 1 and 2, six channels get an empty FlowCellList.
            for (var channelId = channnelIdMin; channelId <= channnelIdMax; channelId++)
            {
                // The copy is captured by the lazily evaluated Where, which is enumerated within
                // this same iteration.
                var id = channelId;
                var flowCells = flowCellsCollection.Where(c => c.ChannelId == id);
                ChannelViewModel channel = new ChannelViewModel(channelId, ligandTabelLogicProvider, _cycleId);
                foreach (FlowCellViewModel flowCell in flowCells)
                {
                    channel.FlowCellList.Add(flowCell);
                }

                ChannelCollection.Add(channel);
            }
        }

        public override void UpdateViewModelsReferringToData()
        {
            // Only the copy-to-all flag is re-notified when the underlying data changes.
            RaisePropertyChanged(() => IsCheckedSameLigandForAllChannels);
        }

        public override void OnChannelSelectionChanged()
        {
            // The all-channels state depends on each channel's selection, so it is re-read from
            // the provider.
            RaisePropertyChanged(() => IncludedStatus);
        }
    }
}
