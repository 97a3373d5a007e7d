/*
 * Builds and holds the view models for one machine-learning dashboard element from a single
 * BlsModels instance, and forwards update notifications to them. The constructor creates the
 * BlsMachineLearningViewModel first, because the DashboardClassificationViewModel wraps that same
 * instance. The MachineLearningViewModel is built separately from the model's classifier data. A
 * selection change is routed through the dashboard view model, and a classification change goes to
 * the settings view model, which is exposed here as a pass-through.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    public class BlsViewModel
    {
        public DashboardClassificationViewModel DashboardClassificationViewModel { get; }

        public MachineLearningViewModel MachineLearningViewModel { get; }

        /// <summary>
        /// Read on every access, so it always reflects the settings object currently held by
        /// MachineLearningViewModel.
        /// </summary>
        public MachineLearningSettingsViewModel MachineLearningSettingsViewModel => MachineLearningViewModel.MachineLearningSettingsViewModel;

        public BlsMachineLearningViewModel BlsMachineLearningViewModel { get; }

        public BlsViewModel(
            string name,
            BlsModels model,
            IBlsChangedCallback callback,
            IHelpManager dialogHelp,
            ISelectedCurvesProvider selectedCurvesProvider,
            DashboardElementGuiStateModel guiState,
            IDialogService dialogService,
            IProgressService progressService,
            IMachineLearningViewModelCallback machineLearningViewModelCallback
        )
        {
            // Must be created before the dashboard view model below, which receives this instance
            // and reads its classification lists, annotations, curve id and tooltip.
            BlsMachineLearningViewModel =
                new BlsMachineLearningViewModel(model.BlsMachineLearningModel, selectedCurvesProvider, callback);

            DashboardClassificationViewModel = new DashboardClassificationViewModel(name, guiState, dialogHelp, BlsMachineLearningViewModel);
            MachineLearningViewModel = new MachineLearningViewModel(model.ClassifierWithDataManagerModel,
                progressService, machineLearningViewModelCallback, dialogService, "Binder prediction");
        }

        /// <summary>
        /// The dashboard view model refreshes its bindings and then forwards the call to the shared
        /// BlsMachineLearningViewModel, so one call updates both.
        /// </summary>
        public void UpdateAfterSelectionChanged()
        {
            DashboardClassificationViewModel.UpdateAfterSelectionChanged();
        }

        public void UpdateAfterClassificationsChange()
        {
            MachineLearningSettingsViewModel.UpdateAfterClassificationsChange();
        }
    }
}
