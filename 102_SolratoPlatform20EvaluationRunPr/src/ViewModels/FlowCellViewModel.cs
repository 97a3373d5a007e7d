/*
 * Presents one flow cell of a chip: its display name, whether curve type selection is offered, and
 * one channel properties view model for each channel in the chip model. Each channel view model
 * gets the chip spot model for this flow cell and channel, the shared date-with-time flag, and
 * this instance as its error callback. Error changes from channels are forwarded to the caller's
 * callback and re-announce HasErrors here. Disposing this view model disposes every channel.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public sealed class FlowCellViewModel : ValidationBase, IHasErrorCallback
    {
        private readonly IHasErrorCallback _errorCallback;
        private readonly bool _immobilizationDateHasTime;
        private bool _disposed ;

        /// <summary>
        /// Gets the list of channel presentation view models
        /// </summary>
        public List<EvaluationPropertiesChannelPropertiesViewModel> Channels { get; }

        public bool CurveTypeSelectionVisible { get; }

        /// <summary>
        /// Gets the flow cell name
        /// </summary>
        public string FlowCellName { get; set; }


        /// <summary>
        /// The label text follows the model's immobilization date flag, the same flag each channel
        /// receives.
        /// </summary>
        public string DateText => _immobilizationDateHasTime ? "Date and time" : "Date";

        public FlowCellViewModel(
            EvaluationPropertiesRunDetailsChipModel model, FlowCellType flowCellType, bool solventCorrectionPerformed, 
            IHasErrorCallback errorCallback, IGxPFeature? gxPFeature)
        {
            // get the value indicating if curve type selection is available 
            CurveTypeSelectionVisible = EvaluationPropertiesRunDetailsChipModel.IsCurveTypeSelectionAvailable(flowCellType);

            FlowCellName = $"Flow cell {flowCellType.ToDisplayName()}";
            _errorCallback = errorCallback;
            _immobilizationDateHasTime = model.ImmobilizationDateHasTime;
            // Channels are built once here, in the model's channel order.
            // CurveTypeSelectionVisible must be set first because every channel receives it.
            Channels = model.Channels.Select(channel => new EvaluationPropertiesChannelPropertiesViewModel(
                model.ChipSpotModel(flowCellType, channel), this, CurveTypeSelectionVisible,
                solventCorrectionPerformed, _immobilizationDateHasTime, gxPFeature)).ToList();
        }

        /// <summary>
        /// Function is called when errors changed.
        /// </summary>
        void IHasErrorCallback.HasErrorChanged()
        {
            _errorCallback.HasErrorChanged();
            RaisePropertyChanged(() => this.HasErrors);
        }

        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here, so the channels are disposed at most once.
            if(_disposed)
            {
                return; 
            }
            if (disposing)
            {
                foreach (var channelPropertiesViewModel in Channels)
                {
                    channelPropertiesViewModel.Dispose(); 
                }
            }
            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
