/*
 * Groups one run's details: a header view model built from the run metadata and a chip view model
 * built from the whole chip model. The chip view model receives this instance as its error
 * callback, so error changes below it pass through here to the caller-supplied callback, and this
 * view model's own HasErrors is re-announced each time. Disposal is passed on only to the chip
 * view model.
 */
using System.Windows;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    /// <summary>
    /// Represents the run details class in the properties view model
    /// </summary>
    public sealed class EvaluationPropertiesRunDetailsViewModel : ValidationBase, IHasErrorCallback
    {
        private readonly EvaluationPropertiesRunDetailsChipViewModel _chipViewModel;

        private readonly IHasErrorCallback _errorCallback;
        private bool _disposed;

        internal EvaluationPropertiesRunDetailsViewModel(
            EvaluationPropertiesRunDetailsChipModel model, bool solventCorrectionPerformed,
            ISecurityHandler? securityHandler, IHasErrorCallback errorCallback, IGxPFeature? gxPFeature,
            IDialogService dialogService)
        {
            _errorCallback = errorCallback;

            // The header gets only the run metadata, the GxP-procedure flag and the published
            // version; the dialog service lets the header open the method preview.
            HeaderViewModel = new EvaluationPropertiesRunDetailsHeaderViewModel(model.RunMetadataModel,
                model.IsGxPPublishedProcedure, model.PublishedVersionModel, securityHandler, dialogService);
            _chipViewModel =
                new EvaluationPropertiesRunDetailsChipViewModel(model, solventCorrectionPerformed, this, gxPFeature);
        }

        /// <summary>
        /// Read by the parent properties view model when it decides whether Apply can run.
        /// </summary>
        internal bool HasChannelPropertiesErrors => _chipViewModel.HasChannelPropertiesErrors;

        /// <summary>
        /// Function is called when errors changed.
        /// </summary>
        void IHasErrorCallback.HasErrorChanged()
        {
            // The parent is notified first, then the HasErrors binding here is refreshed.
            _errorCallback.HasErrorChanged();
            RaisePropertyChanged(() => this.HasErrors);
        }

        /// <summary>
        /// Property to get the EvaluationPropertiesRunDetailsHeader view model
        /// </summary>
        public EvaluationPropertiesRunDetailsHeaderViewModel HeaderViewModel { get; }

        /// <summary>
        /// Property to get the run details overview view model
        /// </summary>
        public EvaluationPropertiesRunDetailsChipViewModel ChipViewModel => _chipViewModel;

        protected override void Dispose(bool disposing)
        {
            // A second Dispose call returns here, so the chip view model is disposed at most once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _chipViewModel.Dispose();
            }

            _disposed = true;

            base.Dispose(disposing);
        }
    }
}
