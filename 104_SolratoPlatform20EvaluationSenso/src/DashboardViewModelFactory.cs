/*
 * Builds the three kinds of sensorgram dashboard content view models (table, chart and thumbnails)
 * from one SensorgramModel, colour-by view model, dialog service and markers callback. Each create
 * call makes fresh callback handlers bound to the matching updaters of the SensorgramUpdater. This
 * routes chart range, settings and axis changes to the chart-range, curve-subtraction, chart and
 * thumbnail updaters. All created view models receive the one help manager built in the
 * constructor. The static wrapping method turns any of the three into a DashboardElementViewModel
 * with grid position and sizing defaults, and rejects any other type.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;
using System;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    /// <summary>
    /// Creates dashboard view models.
    /// </summary>
    internal class DashboardViewModelFactory
    {
        /// <summary>
        /// Read by every create method, so all dashboard elements this factory builds work from the
        /// same sensorgram model.
        /// </summary>
        private readonly SensorgramModel _sensorgramModel;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly IDialogService _dialogService;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        /// <summary>
        /// Supplies the individual updaters that each per-element callback handler is bound to.
        /// </summary>
        private readonly SensorgramUpdater _sensorgramUpdater;
        private readonly HelpManager _dialogHelpManager;

        public DashboardViewModelFactory(
            SensorgramModel sensorgramModel,
            ColorByViewModel colorByViewModel,
            IShowHideMarkersCallback showHideMarkersCallback,
            SensorgramUpdater sensorgramUpdater,
            IDialogService dialogService,
            IHelpManager help)
        {
            _sensorgramModel = sensorgramModel;
            _colorByViewModel = colorByViewModel;
            _dialogService = dialogService;
            _showHideMarkersCallback = showHideMarkersCallback;
            _sensorgramUpdater = sensorgramUpdater;

            // Without a help source no manager is created, and null is passed to every view model.
            // Otherwise one manager for a fixed page of the same help file is shared by all of
            // them.
            _dialogHelpManager = help == null ? null : new HelpManager(help.HelpFile, "GUID-56DD9A4D-85A0-4BBD-9C7C-A33916BF2A71.html");
        }

        public DashboardTableViewModel CreateDashboardTableViewModel()
        {
            var localSensorgramModel = _sensorgramModel;

            return new DashboardTableViewModel(
                localSensorgramModel.GuiState.TableDashboardGuiState,
                localSensorgramModel.CurveFilterModel,
                localSensorgramModel.SensorgramTableModel,
                localSensorgramModel.SampleChartMarkerAssignments,
                localSensorgramModel.GxPFeature,
                _showHideMarkersCallback,
                localSensorgramModel.Name,
                _dialogHelpManager,
                _dialogService,
                localSensorgramModel.AllCurvesCallback);
        }

        public DashboardChartViewModel CreateDashboardChartViewModel()
        {
            var localSensorgramModel = _sensorgramModel;

            // Range changes on the chart are routed only to the chart ranges updater.
            var sensorgramChartRangesCallback = new SensorgramChartRangesCallbackHandler(_sensorgramUpdater.ChartRangesUpdater);

            // Gets the curve subtraction, chart and thumbnail updaters plus the dialog service, so
            // one settings change can be passed on to each of them.
            var settingsChangedCallback = new SensorgramSettingsChangedCallbackHandler(
                localSensorgramModel,
                _sensorgramUpdater.CurveSubtractionUpdater,
                _sensorgramUpdater.ChartUpdater,
                _sensorgramUpdater.ThumbnailUpdater,
                _dialogService);
            // Axis setting changes feed only the thumbnail updater, not the chart updater.
            var axisSettingCallback = new AxisSettingCallbackHandler(_sensorgramUpdater.ThumbnailUpdater);
            // The chart receives the same SampleChartMarkerAssignments object that
            // CreateDashboardTableViewModel gives the table, and the same GxP feature, name and
            // help manager.
            return new DashboardChartViewModel(localSensorgramModel.GuiState.ChartDashboardGuiState, _dialogService, localSensorgramModel.SensorgramChartModel,
                _colorByViewModel, localSensorgramModel.VariableAndResponseInjectionProvider, localSensorgramModel.SampleChartMarkerAssignments, _showHideMarkersCallback,
                settingsChangedCallback, sensorgramChartRangesCallback, axisSettingCallback, localSensorgramModel.GxPFeature, localSensorgramModel.Name, _dialogHelpManager);
        }


        public DashboardThumbnailsViewModel CreateDashboardThumbnailsViewModel(SensorgramImageViewModelCollection imageViewModelCollection)
        {
            var localSensorgramModel = _sensorgramModel;

            // Parent must be notified when groups change. CurvesDisplayGroups is a subset of all groups; which subset
            // depends on user settings.
            var parentCallback = new ThumbnailGroupParentCallbackHandler(_sensorgramUpdater.ThumbnailUpdater);
            // Unlike the table and chart, the thumbnails view model receives the whole
            // SensorgramModel, plus the image collection supplied by the caller.
            return new DashboardThumbnailsViewModel(
                localSensorgramModel.GuiState.ThumbnailDashboardGuiState,
                localSensorgramModel,
                imageViewModelCollection,
                _colorByViewModel,
                _dialogService,
                _showHideMarkersCallback,
                parentCallback,
                localSensorgramModel.Name,
                _dialogHelpManager);
        }

        /// <summary>
        /// Tests the runtime type in the order thumbnails, chart, table. Each branch builds
        /// defaults (a row, column 0, initially visible and a height) and an element keyed by the
        /// matching SensorgramGuiStateModel identifier, which are the identifiers
        /// DashboardDisplayNames maps.
        /// </summary>
        public static DashboardElementViewModel CreateDashboardElementViewModel(DashboardElementContentViewModelBase dashboardViewModel, Action raiseIsThumbnailsVisiblePropertyChanged)
        {
            if (dashboardViewModel is DashboardThumbnailsViewModel thumbnailsViewModel)
            {
                // Auto height sizes the thumbnails row to its content. The chart and table rows
                // use 1 star each and share the remaining space in proportion to those values.
                var guiDefaults = new DashboardElementGuiDefaults(
                    defaultRowIndex: (int) DashboardElementType.Thumbnail,
                    defaultColumnIndex: 0,
                    defaultIsVisible: true,
                    defaultHeight: new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto));
                var viewModelFromDialog = new DashboardElementViewModel(SensorgramGuiStateModel.ThumbnailsDashboardElementId, DashboardElementType.Thumbnail, guiDefaults, thumbnailsViewModel);
                // Only the thumbnails element reports visibility changes to the owner, through the
                // supplied action. The event's sender and arguments are ignored.
                viewModelFromDialog.ItemOnIsVisibleChanged += (sender, args) => raiseIsThumbnailsVisiblePropertyChanged();
                return viewModelFromDialog;
            }

            if (dashboardViewModel is DashboardChartViewModel chartViewModel)
            {
                var guiDefaults = new DashboardElementGuiDefaults(
                    defaultRowIndex: (int) DashboardElementType.Chart,
                    defaultColumnIndex: 0,
                    defaultIsVisible: true,
                    defaultHeight: new System.Windows.GridLength(1, System.Windows.GridUnitType.Star));
                return new DashboardElementViewModel(SensorgramGuiStateModel.ChartDashboardElementId, DashboardElementType.Chart, guiDefaults, chartViewModel);
            }

            if (dashboardViewModel is DashboardTableViewModel tableViewModel)
            {
                var guiDefaults = new DashboardElementGuiDefaults(
                    defaultRowIndex: 2,
                    defaultColumnIndex: 0,
                    defaultIsVisible: true,
                    defaultHeight: new System.Windows.GridLength(1, System.Windows.GridUnitType.Star));
                return new DashboardElementViewModel(SensorgramGuiStateModel.TableDashboardElementId, DashboardElementType.Table, guiDefaults, tableViewModel);
            }
            // Any other content type is rejected with a message, built with invariant culture,
            // that names the type.
            throw new ArgumentException(Formatter.Invariant($"Unhandled dashboard element content type: {dashboardViewModel.GetType()}"), nameof(dashboardViewModel));
        }
    }
}
