/*
 * Hosts the heat map on a dashboard by building a settings view model and a chart view model over
 * one HeatMapModel and wiring them together. The settings view model is built first because the
 * chart takes its ChartSettingsViewModel. Once the chart exists, its clipboard actions are handed
 * back to the settings view model. Marker updates from the dashboard go to the settings side only.
 * Disposal releases both children before the base class.
 */
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    public class DashboardHeatMapViewModel : DashboardElementContentViewModelBase
    {
        /// <summary>
        /// Guards Dispose so that repeated calls release the two child view models only once.
        /// </summary>
        private bool _disposed;

        public HeatMapSettingsViewModel HeatMapSettingsViewModel { get; }
        public HeatMapViewModel HeatMapViewModel { get; }

        public DashboardHeatMapViewModel(
            DashboardElementGuiStateModel guiState,
            ISelectionModel selectionModel,
            HeatMapModel heatMapModel,
            IUpdateModule updater, 
            IHeatMapSelection selection,
            IGxPFeature modelGxPFeature,
            string evalItemName,
            CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            IShowHideMarkersCallback showHideMarkersCallback,
            IHelpManager help) :base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            HeatMapSettingsViewModel = new HeatMapSettingsViewModel(selectionModel, heatMapModel.SettingsModel, modelGxPFeature,
                selection, curveMarkerAssignmentModel, showHideMarkersCallback, updater, heatMapModel.MetadataProvider);

            // The menu creator is built from the same marker assignment and selection models that
            // the settings view model receives, so menu actions and settings work on shared state.
            var saveImportMenuCreator = ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkersNoExport(curveMarkerAssignmentModel, selectionModel);
            HeatMapViewModel = new HeatMapViewModel(
                 HeatMapSettingsViewModel.ChartSettingsViewModel,
                 heatMapModel,
                 updater, selection, showHideMarkersCallback, saveImportMenuCreator,
                new EpitopeBinningColumnDisplayNames(""));
            // Must run after HeatMapViewModel is assigned, because the clipboard actions belong to
            // that chart instance.
            HeatMapSettingsViewModel.ConnectClipboardActions(this.HeatMapViewModel.ClipboardActions);
        }
        
        public void ShowMarkersUpdated()
        {
            HeatMapSettingsViewModel.UpdateShowMarkers();

        }

        public void RecreateMarkersList()
        {
            HeatMapSettingsViewModel.RecreateMarkersList();
        }
        // dispose pattern
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            // Settings are released first, then the chart that was built from their chart
            // settings, then the base class. _disposed is set only after all three calls return.
            HeatMapSettingsViewModel.Dispose();

            HeatMapViewModel.Dispose();

            base.Dispose(disposing);
            _disposed = true;
        }
    }
}
