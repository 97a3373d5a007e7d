/*
 * Builds and wires the sensorgram evaluation item: grouping, curve subtraction, color-by, curve
 * filter and injection settings, plus chart, table and thumbnail dashboard views, all tied to one
 * SensorgramModel. A SensorgramUpdater is created first because the callback handlers and the
 * marker event handlers reach the views through its sub-updaters, and it is initialized only after
 * the dashboard view models exist. Most overrides forward external or settings changes to one of
 * those sub-updaters. The constructor ends by computing subtracted curve groups and populating
 * thumbnails, and Dispose detaches the model events before disposing the child view models.
 */
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CallbackHandlers;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.DashboardView;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    public sealed class SensorgramViewModel :
        EvaluationItemViewModel, IColorByAllCurvesProvider, IAnalysableDataAvailable
    {
        private bool _disposed;

        private CurveFilterViewModel _curveFilterViewModel;
        private SensorgramGroupingViewModel _sensorgramGroupingViewModel;
        private readonly InjectionsViewModel _injectionsViewModel;
        private SensorgramCurveSubtractionViewModel _curveSubtractionViewModel;
        private SensorgramImageViewModelCollection _imageViewModelCollection;
        private ExportLegendImageViewModelCreator _exportLegendImageViewModelCreator;
        private DashboardViewModelFactory _dashboardViewModelFactory;
        private DashboardChartViewModel _dashboardChartViewModel;
        private DashboardTableViewModel _dashboardTableViewModel;
        private DashboardThumbnailsViewModel _dashboardThumbnailsViewModel;
        /// <summary>
        /// Created before anything else in the constructor; its ThumbnailUpdater,
        /// CurveSubtractionUpdater and MarkerChangesUpdater are handed to callback handlers before
        /// Initialize runs.
        /// </summary>
        private readonly SensorgramUpdater _sensorgramUpdater;

        /// <summary>
        /// The cast throws InvalidCastException if the base item was built with a model of another
        /// type.
        /// </summary>
        private SensorgramModel Model
        {
            // Since this is created from casting ModelBase, we can't have a setter.
            get { return (SensorgramModel)ModelBase; }
        }

        /// <summary>
        /// Read from the thumbnails dashboard element; the action set up in
        /// CreateDashboardElementViewModel raises the change notification for it.
        /// </summary>
        public override bool IsThumbnailsVisible
        {
            get
            {
                return _dashboardThumbnailsViewModel.IsVisible;
            }
        }

        public override string NoAnalysableDataAvailableText
        {
            get
            {
                return "No sensorgrams selected";
            }
        }

        public override ThumbnailListViewModel ThumbnailListViewModel
        {
            get
            {
                return _dashboardThumbnailsViewModel.ThumbnailListViewModel;
            }
        }

        /// <summary>
        /// Assigned once in the constructor, after all dashboard view models exist.
        /// </summary>
        public SensorgramExportDataProvider ExportDataProvider { get; }

        public SensorgramViewModel(
            SensorgramModel model,
            IDialogService dialogService,
            IHelpManager help)
            : base(model)
        {
            // Must come first: the grouping and subtraction callback handlers below take its
            // sub-updaters.
            _sensorgramUpdater = SensorgramUpdater.Create();

            var sensorgramGroupingViewModelCallbackHandler  =
                new SensorgramGroupingViewModelCallbackHandler(
                    Model, _sensorgramUpdater.ThumbnailUpdater);

            _sensorgramGroupingViewModel =
                new SensorgramGroupingViewModel(Model,
                    sensorgramGroupingViewModelCallbackHandler);

            var sensorgramCurveSubtractionViewModelCallbackHandler =
                new SensorgramCurveSubtractionViewModelCallbackHandler(
                    _sensorgramUpdater.CurveSubtractionUpdater,
                    _sensorgramUpdater.ThumbnailUpdater);

            _curveSubtractionViewModel = new SensorgramCurveSubtractionViewModel(
                Model.CurveSubtractionModel, sensorgramCurveSubtractionViewModelCallbackHandler, Model.GxPFeature);

            // This one color-by view model is shared by the dashboard views, the updater, the
            // settings panel and the export data provider.
            var colorByViewModel = ColorByViewModel.Create(
                Model.SensorgramChartModel.SensorgramChartSettingsModel.ChartSettingsModel,
                this, Model.GxPFeature);

            _curveFilterViewModel = new CurveFilterViewModel(
                Model.CurveFilterModel,
                this,
                Model.GxPFeature);

            _injectionsViewModel = new InjectionsViewModel(
                Model.VariableInjections,
                Model.AllInjections,
                Model.VariableAndResponseInjections,
                "The injection that defines the main inject for blank subtraction",
                this,
                Model.GxPFeature);

            // The dashboard view models have to exist before Initialize, which receives the chart,
            // table and thumbnails view models.
            CreateAndRegisterDashboardViewModels(colorByViewModel, _sensorgramUpdater,
                dialogService, help);

            _sensorgramUpdater.Initialize(model, _curveSubtractionViewModel,
                _sensorgramGroupingViewModel, _injectionsViewModel,
                colorByViewModel, _dashboardChartViewModel,
                _dashboardTableViewModel, _dashboardThumbnailsViewModel,
                this);

            // Runs before the settings panel is built, since that panel is passed
            // DashboardViewModel.
            CreateDashboardViewModel(Model, false, dialogService);

            // The alignments entry is taken from the chart dashboard view model, so this list can
            // only be built after CreateAndRegisterDashboardViewModels.
            var settingPanelItemViewModels = new List<ISettingsPanelItemViewModel>
                    {
                        _sensorgramGroupingViewModel,
                        _injectionsViewModel,
                        _dashboardChartViewModel.AlignmentsViewModel,
                        _curveSubtractionViewModel,
                        colorByViewModel
                    };

            // Computed before the settings panel so the panel gets the initial value; a model with
            // no curves starts the item with no analysable data.
            IsAnalysableDataAvailable = Model.GroupingModel.Curves.Any();

            EvalItemSettingsPanelViewModel = new EvalItemSettingsPanelViewModel(
                _curveFilterViewModel,
                DashboardViewModel,
                settingPanelItemViewModels,
                Model.GuiState,
                IsAnalysableDataAvailable);

            // Needs the legend image creator and all three dashboard view models, so it follows
            // their creation.
            ExportDataProvider = CreateExportDataProvider(colorByViewModel);

            // Both subscriptions are removed again in Dispose.
            Model.SampleChartMarkerAssignments.MarkersUpdated += MarkersUpdatedHandler;
            Model.SampleChartMarkerAssignments.ExcludeUpdated += ExcludeUpdatedHandler;

            // Once every view model and handler is in place, subtracted curve groups and current
            // curves are computed first and the thumbnails are populated after that.
            _sensorgramUpdater.CurveSubtractionUpdater.UpdateSubtractedCurveGroupsAndSetCurrentCurves();
            _dashboardThumbnailsViewModel.PopulateThumbnails();
        }

        private void CreateAndRegisterDashboardViewModels(ColorByViewModel colorByViewModel,
            SensorgramUpdater sensorgramUpdater, IDialogService dialogService, IHelpManager help)
        {
            // Gives the dashboard views a show/hide marker callback that works through the
            // updater's MarkerChangesUpdater.
            var showHideMarkersCallbackHandler =
                new ShowHideMarkersCallbackHandler(Model,
                    sensorgramUpdater.MarkerChangesUpdater);

            _dashboardViewModelFactory = new DashboardViewModelFactory(Model,
                colorByViewModel, showHideMarkersCallbackHandler, sensorgramUpdater, dialogService, help);

            // The table and chart view models come first, because the legend creator needs the
            // chart view model and the thumbnails view model needs the image collection built with
            // that creator.
            _dashboardTableViewModel =
                _dashboardViewModelFactory.CreateDashboardTableViewModel();

            _dashboardChartViewModel =
                _dashboardViewModelFactory.CreateDashboardChartViewModel();

            _exportLegendImageViewModelCreator =
                new ExportLegendImageViewModelCreator(Model, _dashboardChartViewModel);

            _imageViewModelCollection = new SensorgramImageViewModelCollection(
                Model, colorByViewModel, ThumbnailChartSize.Small, _exportLegendImageViewModelCreator);

            _dashboardThumbnailsViewModel =
                _dashboardViewModelFactory.CreateDashboardThumbnailsViewModel(_imageViewModelCollection);

            // Registered here and removed in Dispose, so the three dashboard window titles follow
            // Model.Name.
            RegisterEvalItemNameChangedHandler();
        }

        /// <summary>
        /// Passes an action that raises a change for IsThumbnailsVisible, the property read from
        /// the thumbnails view model.
        /// </summary>
        protected override DashboardElementViewModel CreateDashboardElementViewModel(string dashboardElementIdentifier)
        {
            return DashboardViewModelFactory.CreateDashboardElementViewModel(
                DashboardViewModelFrom(dashboardElementIdentifier),
                () =>
                {
                    RaisePropertyChanged(() => IsThumbnailsVisible);
                });
        }

        private DashboardElementContentViewModelBase DashboardViewModelFrom(string dashboardElementIdentifier)
        {
            // Only the three identifiers from SensorgramGuiStateModel are known; any other value
            // throws ArgumentException.
            if (dashboardElementIdentifier == SensorgramGuiStateModel.ThumbnailsDashboardElementId)
            {
                return _dashboardThumbnailsViewModel;
            }

            if (dashboardElementIdentifier == SensorgramGuiStateModel.ChartDashboardElementId)
            {
                return _dashboardChartViewModel;
            }

            if (dashboardElementIdentifier == SensorgramGuiStateModel.TableDashboardElementId)
            {
                return _dashboardTableViewModel;
            }

            throw new ArgumentException("Unhandled dashboard element identifier.",
                nameof(dashboardElementIdentifier));
        }

        /// <summary>
        /// The creator gets the same model, color-by view model and legend creator as the dashboard
        /// image collection, but no fixed chart size.
        /// </summary>
        private SensorgramExportDataProvider CreateExportDataProvider(ColorByViewModel colorByViewModel)
        {
            var creator = new ImageViewModelCollectionCreator(
                Model,
                colorByViewModel,
                _exportLegendImageViewModelCreator);

            return new SensorgramExportDataProvider(Model,
                _sensorgramGroupingViewModel,
                _dashboardChartViewModel.SensorgramChartViewModel,
                colorByViewModel,
                _dashboardThumbnailsViewModel.ThumbnailListViewModel,
                _dashboardTableViewModel,
                creator);
        }

        /// <summary>
        /// The four pending-edit overrides and the three external marker overrides forward directly
        /// to the ExternalChangesUpdater.
        /// </summary>
        public override void UpdatePendingReportPointEditsItemSpecific()
        {
            _sensorgramUpdater.ExternalChangesUpdater.UpdatePendingReportPointEdits();
        }

        public override void UpdatePendingVariableEditsItemSpecific()
        {
            _sensorgramUpdater.ExternalChangesUpdater.UpdatePendingVariableEdits();
        }

        public override void UpdatePendingRunPropertiesEditsItemSpecific()
        {
            _sensorgramUpdater.ExternalChangesUpdater.UpdatePendingRunPropertiesEdits();
        }

        public override void UpdatePendingMajorChangeItemSpecific()
        {
            _sensorgramUpdater.ExternalChangesUpdater.UpdatePendingMajorChange();
        }

        public override void UpdateMarkersForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            _sensorgramUpdater.ExternalChangesUpdater.UpdateMarkersForExternalChanges();
        }

        public override void UpdateExcludeForExternalChanges(IReadOnlyList<ICurveModel> changedExcludeAndCurveMarkerCurves)
        {
            _sensorgramUpdater.ExternalChangesUpdater.UpdateExcludeForExternalChanges(changedExcludeAndCurveMarkerCurves);
        }

        public override void UpdateMarkerDefinitionsForExternalChanges()
        {
            _sensorgramUpdater.ExternalChangesUpdater.UpdateMarkerDefinitionsForExternalChanges();
        }

        /// <summary>
        /// Always throws NotImplementedException, whatever the arguments; an
        /// ImageViewModelCollectionCreator is built in CreateExportDataProvider.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly",
            MessageId = "ImageViewModelCollectionCreator",
            Justification = "The spelling is correct.")]
        public override IImageViewModelCollection CreateImageViewModelCollection(
            ThumbnailChartSize chartSize, bool isExcludedDataShown, IDictionary<string, int> groupKeyToNumberMap)
        {
            throw new NotImplementedException("The implementation of this method is moved to the separate " +
                                              "ImageViewModelCollectionCreator class. This override should never " +
                                              "be called.");
        }

        /// <summary>
        /// The filter, variable, response and selection overrides each forward to a single
        /// sub-updater.
        /// </summary>
        public override void UpdateAfterFilterChanged()
        {
            _sensorgramUpdater.CurrentCurvesUpdater.UpdateAfterFilterChanged();
        }

        public override void UpdateAfterSelectedVariableChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            _sensorgramUpdater.VariableAndResponseInjectionChangeUpdater.UpdateAfterSelectedVariableChanged();
        }

        public override void UpdateAfterSelectedResponseChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            _sensorgramUpdater.VariableAndResponseInjectionChangeUpdater.UpdateAfterSelectedResponseChanged();
        }

        public override void UpdateSelections()
        {
            _sensorgramUpdater.ThumbnailUpdater.UpdateSelectedCurveGroup();
        }

        /// <summary>
        /// ToList builds a new list on each call, so callers can change it without touching the
        /// filter model's collection.
        /// </summary>
        public List<ICurveModel> CreateAllColorByCurvesList()
        {
            return Model.CurveFilterModel.FilteredCurves.ToList();
        }

        /// <summary>
        /// Only the curves named in the event args are passed on; exclude changes also pass
        /// e.Applied.
        /// </summary>
        private void MarkersUpdatedHandler(object sender, CurveMarkerUpdateEventArgs e)
        {
            _sensorgramUpdater.MarkerChangesUpdater.UpdateChangedMarkers(e.ChangedCurves);
        }

        private void ExcludeUpdatedHandler(object sender, CurveMarkerUpdateEventArgs e)
        {
            _sensorgramUpdater.MarkerChangesUpdater.UpdateChangedExcludedCurves(e.Applied, e.ChangedCurves);
        }

        private void RegisterEvalItemNameChangedHandler()
        {
            Model.ItemNameChanged += EvalItemNameChangedHandler();
        }

        private void UnRegisterEvalItemNameChangedHandler()
        {
            Model.ItemNameChanged -= EvalItemNameChangedHandler();
        }

        /// <summary>
        /// The lambda reads Model.Name when the event fires, so the chart, table and thumbnail
        /// windows all take the new name.
        /// </summary>
        private EventHandler EvalItemNameChangedHandler()
        {
            return (sender, args) =>
            {
                _dashboardChartViewModel.UpdateWindowTitle(Model.Name);
                _dashboardTableViewModel.UpdateWindowTitle(Model.Name);
                _dashboardThumbnailsViewModel.UpdateWindowTitle(Model.Name);
            };
        }

        /// <summary>
        /// Explicit implementation that reads and writes the same IsAnalysableDataAvailable as the
        /// base class, for code that holds this item through the interface.
        /// </summary>
        bool IAnalysableDataAvailable.IsAnalysableDataAvailable
        {
            get { return IsAnalysableDataAvailable; }
            set { IsAnalysableDataAvailable = value; }
        }

        protected override void Dispose(bool disposing)
        {
            // The _disposed guard makes repeated calls skip the cleanup, while base.Dispose still
            // runs on each call.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Events are detached first, so no handler of this item runs against child
                    // view models that are already disposed.
                    UnRegisterEvalItemNameChangedHandler();

                    Model.SampleChartMarkerAssignments.MarkersUpdated -= MarkersUpdatedHandler;
                    Model.SampleChartMarkerAssignments.ExcludeUpdated -= ExcludeUpdatedHandler;

                    if (_curveSubtractionViewModel != null)
                    {
                        _curveSubtractionViewModel.Dispose();
                        _curveSubtractionViewModel = null;
                    }

                    _sensorgramGroupingViewModel.Dispose();
                    _injectionsViewModel.Dispose();
                    _imageViewModelCollection.Dispose();
                    _curveFilterViewModel.Dispose();
                    _dashboardChartViewModel.Dispose();
                    _dashboardTableViewModel.Dispose();
                    _dashboardThumbnailsViewModel.Dispose();
                }
                // These references are cleared even when disposing is false, though the child view
                // models are disposed only when it is true.
                _imageViewModelCollection = null;
                _sensorgramGroupingViewModel = null;
                _curveFilterViewModel = null;
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
