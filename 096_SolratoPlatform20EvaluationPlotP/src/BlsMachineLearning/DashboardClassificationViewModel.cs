/*
 * Presents one machine-learning classification panel as a dashboard element. Every list and value
 * it exposes is read live from the wrapped BlsMachineLearningViewModel and is not stored here. For
 * this reason the panel raises change notifications itself when the selection changes, and a
 * visibility change from the base class is re-published as an event.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class DashboardClassificationViewModel : DashboardElementContentViewModelBase
    {
        public event EventHandler ItemOnIsVisibleChanged;

        public BlsMachineLearningViewModel BlsMachineLearningViewModel { get; }

        /// <summary>
        /// Like the other pass-through properties, this is re-read from the wrapped view model on
        /// each access and holds no copy.
        /// </summary>
        public List<BlsSelectionViewModel> AvailableClassificationsColumn1 =>
            BlsMachineLearningViewModel.AvailableClassificationsColumn1;

        public List<BlsSelectionViewModel> AvailableClassificationsColumn2 =>
            BlsMachineLearningViewModel.AvailableClassificationsColumn2;

        public List<BlsSelectionViewModel> Annotations =>
            BlsMachineLearningViewModel.Annotations;

        /// <summary>
        /// The base class receives a display name looked up from the GUI state's Identifier,
        /// alongside the caller-supplied name.
        /// </summary>
        public DashboardClassificationViewModel(string name, DashboardElementGuiStateModel guiState,
             IHelpManager dialogHelpManager, BlsMachineLearningViewModel blsMachineLearningViewModel)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), name, dialogHelpManager)
        {
            BlsMachineLearningViewModel = blsMachineLearningViewModel;
        }

        public string CurveId => BlsMachineLearningViewModel.CurveId;

        /// <summary>
        /// The computed properties have no notifications of their own, so change notifications are
        /// raised for each of them so that bindings re-read the values. The call is then forwarded
        /// to the wrapped view model so that it can update its own state.
        /// </summary>
        public void UpdateAfterSelectionChanged()
        {
            RaisePropertyChanged(() => CurveId);
            RaisePropertyChanged(() => IsAnnotationEnabled);
            RaisePropertyChanged(() => Tooltip);
            BlsMachineLearningViewModel.UpdateAfterSelectionChanged();
        }

        public bool IsAnnotationEnabled => BlsMachineLearningViewModel.IsAnnotationEnabled;

        public string Tooltip => BlsMachineLearningViewModel.Tooltip;

        /// <summary>
        /// Re-raises the base class's visibility hook as the public ItemOnIsVisibleChanged event,
        /// without event data.
        /// </summary>
        protected override void IsVisibleChanged()
        {
            ItemOnIsVisibleChanged?.Invoke(this, null);
        }
    }
}
