/*
 * Drives the properties tool, which shows either an overview view model or the details of one run,
 * lets the user apply edited settings, and closes afterwards. The constructor builds one details
 * view model and one tab entry per run from the model, then selects the overview. Each run details
 * view model reports error changes back here, which refreshes the Apply command. Edits reported
 * through EvaluationPropertyEdited refresh HasChanges and the command the same way. Apply needs no
 * channel errors in any run and at least one change, and it asks for confirmation before writing
 * to the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public sealed class EvaluationPropertiesViewModel :
        EvaluationToolViewModelBase, IHasErrorCallback, IUpdateAfterEvaluationChanged
    {
        /// <summary>
        /// Owned run details view models, kept apart from RunItems so CanApply can check them for
        /// errors and Dispose can release them.
        /// </summary>
        private readonly List<EvaluationPropertiesRunDetailsViewModel> _runDetails = new();

        private readonly EvaluationPropertiesModel _model;
        private readonly EvaluationPropertiesDetailsViewModel? _overviewViewModel;
        private readonly IDialogService _dialogService;
        private readonly bool _solventCorrectionPerformed;
        private readonly ISecurityHandler? _securityHandler;
        private readonly IEvaluationPropertiesCallback? _callback;
        private object? _shownItem;
        private bool _isPropertiesItemActive;
        private bool _disposed;

        public ObservableCollection<EvaluationRunViewModel> RunItems { get; private set; }

        public EvaluationPropertiesViewModel(EvaluationPropertiesModel model, IDialogService dialogService,
            bool solventCorrectionPerformed, ISecurityHandler? securityHandler, IEvaluationPropertiesCallback? callback,
            IGxPFeature? gxPFeature)
            : base("Properties", EvaluationItemType.Properties, gxPFeature)
        {
            _model = model;
            _dialogService = dialogService;
            _solventCorrectionPerformed = solventCorrectionPerformed;
            _securityHandler = securityHandler;
            _overviewViewModel = new EvaluationPropertiesDetailsViewModel(model, securityHandler);
            // CanApply is re-evaluated when RaiseCanExecuteChanged is called from the edit or
            // error notifications.
            ApplyCommand = new DelegateCommand(Apply, CanApply);

            // The callback has to be set before IsPropertiesItemActive is set below, because that
            // setter changes ShownItem, which asks the callback to update the help context.
            _callback = callback;

            CreateRuns();
            // Starts on the overview, because the setter puts _overviewViewModel into ShownItem.
            IsPropertiesItemActive = true;

            Update();
        }

        public void EvaluationPropertyEdited()
        {
            RaisePropertyChanged(() => HasChanges);
            ApplyCommand.RaiseCanExecuteChanged();
        }

        public override bool HasChanges => _model.IsAnythingChanged;

        public void Update()
        {
            RaisePropertyChanged(() => ShownItem);
            RaisePropertyChanged(() => RunItems);
        }

        public void UpdateAfterEvaluationChanged()
        {
            _overviewViewModel?.UpdateAfterEvaluationChanged();
        }

        private void CreateRuns()
        {
            // Tab headers are numbered by position in the model's sequence, not by each run's own
            // run number, so two runs give "Run 1" and "Run 2".
            RunItems = new ObservableCollection<EvaluationRunViewModel>();
            var i = 0;

            foreach (var run in _model.RunDetailModels())
            {
                i++;
                // Passing this as the error callback ties each run's error changes to
                // ApplyCommand.
                var runDetailsViewModel =
                    new EvaluationPropertiesRunDetailsViewModel(run, _solventCorrectionPerformed, _securityHandler,
                        this, GxPFeature, _dialogService);
                _runDetails.Add(runDetailsViewModel);
                var header = string.Format(CultureInfo.CurrentCulture, "Run {0}", i);
                RunItems.Add(new EvaluationRunViewModel(this, header, runDetailsViewModel));
            }
        }

        public DelegateCommand ApplyCommand { get; }

        public object? ShownItem
        {
            get => _shownItem;
            set
            {
                // The comparison is by reference, so re-selecting the same item neither raises a
                // change nor refreshes the help context.
                if (_shownItem == value)
                {
                    return;
                }

                _shownItem = value;
                RaisePropertyChanged(() => ShownItem);
                _callback?.SetCurrentHelpContext();
            }
        }

        public bool IsPropertiesItemActive
        {
            get => _isPropertiesItemActive;
            set
            {
                if (value == _isPropertiesItemActive) return;

                _isPropertiesItemActive = value;

                // Only activation switches the shown item; setting the flag to false leaves
                // ShownItem as it is.
                if (_isPropertiesItemActive)
                {
                    ShownItem = _overviewViewModel;
                }

                RaisePropertyChanged(() => IsPropertiesItemActive);
            }
        }

        public void SetActive(EvaluationRunViewModel runViewModel)
        {
            if (runViewModel == null)
            {
                throw new ArgumentNullException(nameof(runViewModel));
            }

            // Shows the selected run's details view model; EvaluationRunViewModel calls this when
            // its IsActive becomes true.
            ShownItem = runViewModel.RunDetailsViewModel;
        }

        private void Apply()
        {
            // Without changes, Apply just closes and shows no warning.
            if (_model.IsAnythingChanged == false)
            {
                OnCloseRequested();
                return;
            }

            // On cancel the model is untouched and the view stays open.
            if (WarnUserAboutConsequences())
            {
                _model.Apply();
                OnCloseRequested();
            }
        }

        /// <summary>
        /// Both conditions must hold: every run is free of channel property errors, and the model
        /// reports a change.
        /// </summary>
        private bool CanApply() => !_runDetails.Any(v => v.HasChannelPropertiesErrors) && HasChanges;

        private bool WarnUserAboutConsequences()
        {
            var applyChanges = new DialogCommandButtonViewModel(
                "_Apply changes", DialogResponse.ApplyChanges);

            var cancel = new DialogCommandButtonViewModel(
                "_Cancel", DialogResponse.Cancel, true);

            var response =
                _dialogService.ShowMessageBox(
                    "The entered settings will affect all evaluation items.",
                    new[] { applyChanges, cancel },
                    DialogImage.Warning);

            // Any response other than the apply button counts as a refusal.
            return response == DialogResponse.ApplyChanges;
        }

        /// <summary>
        /// Function is called when errors changed.
        /// </summary>
        void IHasErrorCallback.HasErrorChanged() => ApplyCommand.RaiseCanExecuteChanged();

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Each run details view model is disposed once and the list is then emptied; the
                // _disposed flag keeps a repeated call from doing this again.
                foreach (var runViewModel in _runDetails)
                {
                    runViewModel.Dispose();
                }

                _runDetails.Clear();
            }

            _disposed = true;

            base.Dispose(disposing);
        }
    }
}
