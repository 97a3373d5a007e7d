/*
 * Ligand table for the six-flow-cell layout. It exposes the shared flow cells directly and
 * forwards included status and the molecular weight flag to ILigandTableLogicProvider under this
 * table's cycle id. It mirrors that flag in _isShow so the view can bind to IsShown. The
 * provider's update event re-notifies IncludedStatus only.
 */
namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
    using Solrato.Platform20.Control.Common;
    using Solrato.Platform20.Control.Immobilization.Business;
    public class LigandTableWith6FlowCellsViewModel : LigandTableViewModelBase
    {
        private readonly int _cycleId;

        public ObservableCollection<FlowCellViewModel> FlowCellViewModels
        {
            // An empty collection gives null rather than an empty list.
            get { return FlowCellsCollection.Any() ? FlowCellsCollection : null; }
        }

        private ILigandTableLogicProvider LigandTableLogic { get; }

        private bool _isShow;

        public bool IsShown
        {
            get { return _isShow; }
        }

        /// <summary>
        ///     Gets or sets whether all channels are included in the cycle.
        /// </summary>
        public bool? IncludedStatus
        {
            get { return LigandTableLogic.IsAllChannelsUsedInCycle(_cycleId); }
            // Both null and false are passed to the provider as false.
            set { LigandTableLogic.SetAllChannelsInCycle(_cycleId, value == true); }
        }

        public override bool IsAddMolecularWeights
        {
            get
            {
                // Each read refreshes _isShow from the provider and raises IsShown. IsShown
                // therefore follows the provider only after this property has been read or set.
                var isShow = LigandTableLogic.GetShowMolecularWeight();
                _isShow = isShow;
                RaisePropertyChanged(() => IsShown);
                return isShow;
            }

            set
            {
                LigandTableLogic.SetShowMolecularWeight(value);
                _isShow = value;
                RaisePropertyChanged(() => IsShown);
            }
        }

        public LigandTableWith6FlowCellsViewModel(AssayStepImmobilization assayStep, ObservableCollection<FlowCellViewModel> flowCellsCollection,
            LockState lockState, ILigandTableLogicProvider ligandTabelLogicProvider, int cycleId)
            :base(flowCellsCollection, lockState, assayStep)
        {
            LigandTableLogic = ligandTabelLogicProvider;
            _cycleId = cycleId;
            LigandTableLogic.LigandTableLogicUpdate += UpdateFromModel;
        }

        private void UpdateFromModel(object sender, EventArgs args)
        {
            RaisePropertyChanged(() => IncludedStatus);
        }
    }
}
