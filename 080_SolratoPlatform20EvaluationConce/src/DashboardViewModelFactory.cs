/*
 * Creates the five concentration dashboard view models from one shared ConcentrationModel and
 * wraps each in a DashboardElementViewModel with its layout defaults. Each instance method passes
 * its view model its own slice of the model's GUI state and the model name as the evaluation item
 * name. It also passes whichever shared color map, dialog service, marker callbacks and help
 * manager that view model needs, while callers supply the per-view callbacks. The static method
 * then maps a created view model to its element by runtime type.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using System.Runtime.CompilerServices;
using System.Windows;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using System;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    internal class DashboardViewModelFactory
    {
        /// <summary>
        /// The dependencies are captured once and reused by every Create method, so all dashboard
        /// view models get the same model instance.
        /// </summary>
        private readonly ConcentrationModel _concentrationModel;
        private readonly ConcentrationColorMap _colorMap;
        private readonly IDialogService _dialogService;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        private readonly IMarkersUpdatedCallback _markersUpdatedCallback;
        private readonly HelpManager? _helpManager;
        private readonly ColumnsFactory _columnsFactory;

        public DashboardViewModelFactory(ConcentrationModel concentrationModel, ConcentrationColorMap colorMap,
            IShowHideMarkersCallback showHideMarkersCallback, IMarkersUpdatedCallback markersUpdatedCallback,
            IDialogService dialogService, IHelpManager? helpManager, ColumnsFactory columnsFactory)
        {
            _concentrationModel = concentrationModel;
            _colorMap = colorMap;
            _dialogService = dialogService;
            _showHideMarkersCallback = showHideMarkersCallback;
            _markersUpdatedCallback = markersUpdatedCallback;
            // A supplied help manager is replaced by a new HelpManager for the same help file and
            // a fixed topic string, and every view model receives that one instance. Without a
            // help manager, all of them get null.
            _helpManager = helpManager == null
                ? null
                : new HelpManager(helpManager.HelpFile, "GUID-56DD9A4D-85A0-4BBD-9C7C-A33916BF2A71.html");
            _columnsFactory = columnsFactory;
        }

        /// <summary>
        /// Plots take the log-scale synchronizer and the data-label callback in addition to the
        /// color map and the marker callbacks.
        /// </summary>
        public DashboardPlotsViewModel CreateDashboardPlotsViewModel(LogScaleSynchronizer logScaleSynchronizer,
            DataLabelSelectedCallback dataLabelSelectedCallback)
        {
            var model = _concentrationModel;
            return new DashboardPlotsViewModel(model.GuiState.PlotsChartDashboardGuiState, model, _colorMap,
                logScaleSynchronizer, dataLabelSelectedCallback, _showHideMarkersCallback, _markersUpdatedCallback,
                model.Name, _helpManager);
        }

        /// <summary>
        /// Sensorgrams get the dialog service and marker callbacks but not the color map.
        /// </summary>
        public DashboardSensorgramsViewModel CreateDashboardSensorgramsViewModel()
        {
            var model = _concentrationModel;
            return new DashboardSensorgramsViewModel(model.GuiState.SensorgramChartDashboardGuiState, model,
                _showHideMarkersCallback, _markersUpdatedCallback, _dialogService, model.Name, _helpManager);
        }

        /// <summary>
        /// The thumbnail selection callback comes from the caller; the color map and dialog service
        /// come from the factory.
        /// </summary>
        public DashboardThumbnailsViewModel CreateDashboardThumbnailsViewModel(
            IThumbnailSelectionCallback thumbnailSelectionCallback)
        {
            var model = _concentrationModel;
            return new DashboardThumbnailsViewModel(model.GuiState.ThumbnailsDashboardGuiState, model, _colorMap,
                thumbnailSelectionCallback, _dialogService, model.Name, _helpManager);
        }

        /// <summary>
        /// Parameters need only their GUI-state slice, the model, its name and the help manager.
        /// </summary>
        public DashboardParametersViewModel CreateDashboardParametersViewModel()
        {
            var model = _concentrationModel;
            return new DashboardParametersViewModel(model.GuiState.ParametersTableDashboardGuiState,
                model, model.Name, _helpManager);
        }

        /// <summary>
        /// The DataLabelUpdater is passed as the table's IConcentrationTableViewModelCallback, so
        /// table column changes reach the plots view model through it.
        /// </summary>
        public DashboardTableViewModel CreateDashboardTableViewModel(
            DataLabelUpdater dataLabelUpdater)
        {
            var model = _concentrationModel;
            return new DashboardTableViewModel(model.GuiState.TableDashboardGuiState,
                model, _showHideMarkersCallback, _markersUpdatedCallback, dataLabelUpdater, model.Name, _helpManager,
                _dialogService, _columnsFactory);
        }

        /// <summary>
        /// Checks the concrete type in a fixed order and builds the element with that type's
        /// element id, DashboardElementType and defaults; any other content type throws
        /// ArgumentException naming the type. The first numeric default differs per element,
        /// running from 0 for thumbnails to 4 for the table.
        /// </summary>
        public static DashboardElementViewModel CreateDashboardElementViewModel(
            DashboardElementContentViewModelBase dashboardViewModel, Action raiseIsThumbnailsVisiblePropertyChanged)
        {
            if (dashboardViewModel is DashboardPlotsViewModel dashboardPlotsViewModel)
            {
                var plotsGuiDefaults =
                    new DashboardElementGuiDefaults(1, 0, true, new GridLength(350));
                var plotsElement = new DashboardElementViewModel(
                    ConcentrationGuiStateModel.PlotsDashboardElementId,
                    DashboardElementType.Plot, plotsGuiDefaults, dashboardPlotsViewModel);
                return plotsElement;
            }
            if (dashboardViewModel is DashboardSensorgramsViewModel dashboardSensorgramsViewModel)
            {
                var sensorgramElementGuiDefaults = new DashboardElementGuiDefaults(2,
                    0, false, new GridLength(350));
                var sensorgramElement = new DashboardElementViewModel(
                    ConcentrationGuiStateModel
                        .SensorgramChartDashboardElementId, DashboardElementType.Chart,
                    sensorgramElementGuiDefaults, dashboardSensorgramsViewModel);
                return sensorgramElement;
            }
            if (dashboardViewModel is DashboardThumbnailsViewModel dashboardThumbnailsViewModel)
            {
                // Thumbnails use an Auto-sized GridLength, unlike the fixed 350 and 470 lengths
                // given to plots, sensorgrams and parameters.
                var thumbnailsElementGuiDefaults = new DashboardElementGuiDefaults(
                    0, 0, true, new GridLength(1, GridUnitType.Auto));
                var thumbnailsElement = new DashboardElementViewModel(
                    ConcentrationGuiStateModel.ThumbnailsDashboardElementId,
                    DashboardElementType.Thumbnail, thumbnailsElementGuiDefaults,
                    dashboardThumbnailsViewModel);
                // The thumbnails element is the only one whose visibility changes invoke the
                // supplied action, once per change.
                thumbnailsElement.ItemOnIsVisibleChanged += (_, _) =>
                    raiseIsThumbnailsVisiblePropertyChanged();

                return thumbnailsElement;
            }
            if (dashboardViewModel is DashboardParametersViewModel dashboardParametersViewModel)
            {
                // Parameters and the main table both use DashboardElementType.Table but have
                // different element ids.
                var parametersTableGuiStateModel = new DashboardElementGuiDefaults(
                    3, 0, false, new GridLength(470));
                var parametersTableElement = new DashboardElementViewModel(
                    ConcentrationGuiStateModel.ParametersTableDashboardElementId,
                    DashboardElementType.Table, parametersTableGuiStateModel, dashboardParametersViewModel);
                return parametersTableElement;
            }
            if (dashboardViewModel is DashboardTableViewModel dashboardTableViewModel)
            {
                var tableGuiStateModel = new DashboardElementGuiDefaults(4,
                    0, true, 75);
                var tableElement = new DashboardElementViewModel(
                    ConcentrationGuiStateModel.TableDashboardElementId,
                    DashboardElementType.Table, tableGuiStateModel, dashboardTableViewModel);
                return tableElement;
            }
            // Reached only when the content is none of the five handled view model types.
            throw new ArgumentException(Formatter.Invariant($"Unhandled dashboard element content type: {dashboardViewModel.GetType()}"),
                nameof(dashboardViewModel));
        }
    }
}
