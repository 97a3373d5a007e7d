using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Immobilization.Business;

namespace Solrato.Platform20.Control.Immobilization.ViewModels
{
    /// <summary>
    /// View model for one channel within one cycle; it reads enabled/used state from the ligand
    /// table logic and writes the locked status back when the user changes IsUsed.
    /// </summary>
    public class ChannelViewModel : ValidationBase
    {
        private bool _isEnabled;
        private bool _isUsed;
        private int _id;
        //True for the first time we build the FlowCell to take the filter into account and for each UpdateFromModel
        private bool _isAtCreationOrUpdateFromModel = true;

        public ILigandTableLogicProvider LigandTableLogic { get; }

        public int CycleId { get; private set; }

        public int Id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged(() => Id);
            }
        }

        public bool IsUsed
        {
            get => _isUsed;
            set
            {
                if (_isUsed == value)
                {
                    return;
                }
                _isUsed = value;
                // The locked status is only pushed to the model for user changes on an enabled
                // channel; during construction or a model refresh the flag suppresses the
                // write-back so a reset state is not stored as input.
                if (!_isAtCreationOrUpdateFromModel && IsEnabled)
                {
                    LigandTableLogic.SetLockedChannelStatus(Id, value, CycleId);
                }
                RaisePropertyChanged(() => IsUsed);
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public ObservableCollection<FlowCellViewModel> FlowCellList { get; }

        /// <summary>
        /// Creates a channel with the specified id.
        /// </summary>
        public ChannelViewModel(int channelId, ILigandTableLogicProvider ligandTableLogicProvider, int cycleId)
        {
            LigandTableLogic = ligandTableLogicProvider;
            CycleId = cycleId;
            Id = channelId;

            IsEnabled = LigandTableLogic.IsChannelEnabled(Id, CycleId);
            // A disabled channel is always reported as used, so IsUsed is true whenever IsEnabled
            // is false.
            IsUsed = !IsEnabled || LigandTableLogic.IsChannelUsed(Id, CycleId);
           
            FlowCellList = new ObservableCollection<FlowCellViewModel>();
            // Cleared only after the initial IsUsed assignment, so the constructor never writes
            // the locked status back to the model.
            _isAtCreationOrUpdateFromModel = false;
            LigandTableLogic.LigandTableLogicUpdate += UpdateFromModel;
            LigandTableLogic.LigandTableDisposeCycleUpdate += UpdateFromModelOnCycleDispose;
        }

        private void UpdateFromModel(object sender, EventArgs args)
        {
            IsEnabled = LigandTableLogic.IsChannelEnabled(Id, CycleId);

            //To avoid to store in the input the new locked channel status to the model
            //as this may happen just after a selection of a cycle which  may reset the
            //channels enabled/used states.
            _isAtCreationOrUpdateFromModel = true;
            IsUsed = !IsEnabled || LigandTableLogic.IsChannelUsed(Id, CycleId);
            _isAtCreationOrUpdateFromModel = false;

        }

        /// <summary>
        /// Unlike UpdateFromModel, this leaves the flag false, so a changed IsUsed on an enabled
        /// channel is written back to the model as a locked status.
        /// </summary>
        private void UpdateFromModelOnCycleDispose(object sender, EventArgs args)
        {
            IsEnabled = LigandTableLogic.IsChannelEnabled(Id, CycleId);
            IsUsed = !IsEnabled || LigandTableLogic.IsChannelUsed(Id, CycleId);
        }

    }
}
