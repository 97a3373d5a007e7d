/*
 * Presents kinetics and affinity series as a dashboard panel of selectable thumbnails and keeps
 * that panel in step with the shared series selection, result-table sorting, acceptance state and
 * thumbnail axis settings held by the model. The constructor builds the thumbnail view model
 * first, then the list view model that displays and sorts it, and then links the two. The class
 * also serves as the callback for both, so selection, axis-scale and visibility events come back
 * here and are passed on to the list, the model selection or the outer dashboard callback. It also
 * builds legend items and records, for each curve key, which legend key shares its colour.
 * Disposing the panel disposes the thumbnail, list and image collections that it creates.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.JalviRo.Api.Legend;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesMenus;
using Solrato.Platform20.Common.DialogService;

#pragma warning disable SA1402 // File may only contain a single class
#pragma warning disable SA1401 // Fields should be private

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class DashboardThumbnailsViewModel :
        DashboardElementContentViewModelBase,
        IThumbnailAxisScaleCallback,
        IKineticsThumbnailsViewModelCallback,
        IThumbnailGroupParentCallback,
        IThumbnailSelectionCallback,
        IExportLegendImageViewModelCreator
    {
        private readonly KineticsAffinityModel _model;
        private readonly ResultTableViewModel _resultTableViewModel;
        private readonly AcceptanceModel _acceptanceModel;

        /// <summary>
        /// Receives thumbnail type and log-scale changes after this panel has rescaled its own
        /// thumbnails.
        /// </summary>
        private readonly IDashboardThumbnailsViewModelCallback _callback;

        /// <summary>
        /// Makes repeated Dispose calls release the owned view models only once.
        /// </summary>
        private bool _disposed;

        public ThumbnailActionsViewModel ThumbnailActionsViewModel { get; }
        public SingleChartThumbnailListViewModel ThumbnailListViewModel { get; }
        public KineticsThumbnailsViewModel KineticsThumbnailsViewModel { get; }
        public AcceptanceStateSettingsViewModel AcceptanceStateSettingsViewModel { get; }

        /// <summary>
        /// Created and owned here and disposed with the panel; it is also handed to the thumbnail
        /// actions view model.
        /// </summary>
        private readonly KineticsAffinityImageViewModelCollection _imageViewModelCollection;

        /// <summary>
        /// One colour map is created per panel and shared by the thumbnails, the series view models
        /// and the legend brushes, so a colour key resolves to the same colour everywhere.
        /// </summary>
        private readonly CurveColorMap _curveColors;
        private readonly ISeriesModelProvider _seriesModelProvider;

        public ThumbnailAxisSettingsViewModel ThumbnailXAxisSettingsViewModel => ThumbnailListViewModel.ThumbnailXAxisSettingsViewModel;

        public ThumbnailAxisSettingsViewModel ThumbnailYAxisSettingsViewModel => ThumbnailListViewModel.ThumbnailYAxisSettingsViewModel;

        public bool IsExtrapolatedCurvesAvailable { get; }

        public bool IsExpectedRmaxCurvesAvailable { get; }

        public IExpectedRmaxViewModel ExpectedRmaxViewModel { get; }

        // This use of a Dictionary is to avoid a number of nontrivial refactorings that touch a number of locations in the code base.
        // Not a particularly elegant solution. Most logic that pertains to the Curves and legends needs to be rewritten or at least restructured.
        public Dictionary<IKey, int> CurveKeyToLegendKeyDictionary { get; private set; }

        /// <summary>
        /// Maps the selected thumbnails back to series through their group keys, returning nothing
        /// while either the selection or the model's series list is null.
        /// </summary>
        public IEnumerable<SeriesModel> SelectedSeriesModels
        {
            get
            {
                var selectedThumbnails = KineticsThumbnailsViewModel.SelectedItems;

                if (selectedThumbnails == null || _model.VisibleAndHiddenSeriesModels == null)
                {
                    return Enumerable.Empty<SeriesModel>();
                }

                // Inner join: a thumbnail whose group key has no series is dropped, a group key
                // shared by several series yields each of them, and results follow the order of
                // the selected thumbnails.
                return selectedThumbnails
                    .Join(_model.VisibleAndHiddenSeriesModels,
                        g => KineticsThumbnailsViewModel.FindCurveGroupModel(g).GroupKey,
                        s => s.GroupKey,
                        (g, s) => s);
            }
        }

        public bool IsLocked => _model.GxPFeature.IsLocked;
        public bool IsLockable => _model.GxPFeature.IsLockable;

        /// <summary>
        /// A new command wrapping SelectAll is created on every read.
        /// </summary>
        public ICommand SelectAllCommand
        {
            get { return new DelegateCommand(SelectAll); }
        }

        private void SelectAll()
        {
            // Selects only the visible series, so hidden series stay unselected.
            _model.SeriesSelection.SelectAll(_model.VisibleSeriesModels);
        }

        public bool IsThumbnailSettingsExpanded { get; set; }

        public int SelectedThumbnailSettingTab { get; set; }

        /// <summary>
        /// Not a conventional ObservableProperty, MenuItems need to be rebuild when changed.
        /// </summary>
        public List<IMenuItemViewModel> ThumbnailMenuItems => CreateMenuItemViewModels();

        #region Sorting

        /// <summary>
        /// The current sorting column for the thumbnails.
        /// Sorting is shared between table and thumbnails.
        /// </summary>
        public ResultTableColumnViewModel CurrentSortingColumn
        {
            get { return _resultTableViewModel.CurrentSortingColumn; }
            set { _resultTableViewModel.CurrentSortingColumn = value; }
        }

        /// <summary>
        /// Exposes the table's own column collection, so columns listed here are the ones the table
        /// can sort by.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ResultTableColumnViewModel>
           SortableColumns => _resultTableViewModel.SortableColumns;
        #endregion

        /// <summary>
        /// Rebuilt from the current model selection each time ThumbnailMenuItems is read, so
        /// raising a change for that property is what refreshes the menu.
        /// </summary>
        private List<IMenuItemViewModel> CreateMenuItemViewModels()
        {
            var controllers = new List<IMenuItemViewModel>();

            controllers.AddRange(
                SeriesMenuItems.CreateMenuItemsForSelection(
                    _model.OnOffMarkerAssignments,
                    _model.SeriesSelection.SelectedSeriesModels.ToList(),
                    _acceptanceModel));

            return controllers;
        }

        public DashboardThumbnailsViewModel(
            DashboardElementGuiStateModel guiState,
            KineticsAffinityModel model,
            ResultTableViewModel resultTableViewModel,
            AcceptanceStateSettingsViewModel acceptanceStateSettingsViewModel,
            AcceptanceModel acceptanceModel,
            ISeriesModelProvider seriesModelProvider,
            IShowHideMarkersCallback showExcludedDataCallback,
            IDashboardThumbnailsViewModelCallback callback,
            IDialogService dialogService,
            string evalItemName,
            IHelpManager help,
            KineticsAffinityFeatureAvailability featureAvailability,
            IExpectedRmaxViewModel expectedRmaxViewModel,
            IShowRmaxExpectedAndExtraCurvesSynchronizer showRmaxExpectedAndExtraCurvesSynchronizer)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _model = model;
            // Created before the thumbnail view model, because that constructor receives the
            // colour map.
            _curveColors = _model.CreateCurveColors();

            _resultTableViewModel = resultTableViewModel;
            AcceptanceStateSettingsViewModel = acceptanceStateSettingsViewModel;
            _acceptanceModel = acceptanceModel;
            _seriesModelProvider = seriesModelProvider;
            _callback = callback;

            IsExtrapolatedCurvesAvailable = featureAvailability.IsExtrapolatedCurvesAvailable;
            IsExpectedRmaxCurvesAvailable = featureAvailability.IsExpectedRmaxCurvesAvailable;

            // This instance is passed twice, once for each callback interface the thumbnail view
            // model calls back through.
            KineticsThumbnailsViewModel = new KineticsThumbnailsViewModel(
                model.ThumbnailSettings,
                model.SeriesSelection,
                _curveColors,
                showExcludedDataCallback,
                this,
                this,
                model.GxPFeature,
                model.SeriesModelProvider,
                model.MachineLearningFitModelCreator,
                showRmaxExpectedAndExtraCurvesSynchronizer);

            _imageViewModelCollection = new KineticsAffinityImageViewModelCollection(
                model,
                ThumbnailChartSize.Small,
                model.SeriesSelection,
                resultTableViewModel.TableColumnSorters,
                this,
                model.SeriesModelProvider,
                showRmaxExpectedAndExtraCurvesSynchronizer);
            ThumbnailActionsViewModel = new ThumbnailActionsViewModel(
                _imageViewModelCollection,
                _model.ThumbnailSettings,
                dialogService);

            // Needs KineticsThumbnailsViewModel to exist already; the comparer orders groups using
            // the table's sorting together with the thumbnail groups.
            ThumbnailListViewModel = new SingleChartThumbnailListViewModel(
                KineticsThumbnailsViewModel,
                _model.ThumbnailSettings,
                new GroupComparer(resultTableViewModel, KineticsThumbnailsViewModel),
                this, model.GxPFeature);

            // Runs only after both view models exist, so group selection changes in the thumbnails
            // reach the list.
            KineticsThumbnailsViewModel.ConnectGroupSelectionUpdater(ThumbnailListViewModel);

            // Starts the x axis with the log settings for the current thumbnail type;
            // ThumbnailTypeChanged repeats this step whenever the type switches.
            ThumbnailListViewModel.ThumbnailXAxisSettingsViewModel.AssignLogSettings(_model.ThumbnailSettings.CurrentXLogAxisSettings);
            ExpectedRmaxViewModel = expectedRmaxViewModel;
        }

        /// <summary>
        /// Returns the first displayed kinetic group whose series equals the argument, or null when
        /// the series has no group in the list.
        /// </summary>
        public IDetailedThumbnailViewModel GetDetailedThumbnailInfo(SeriesModel series)
        {
            return
                ThumbnailListViewModel.Groups.OfType<KineticCurveGroupViewModel>().ToList()
                    .FirstOrDefault(g => Equals(g.Series, series));
        }

        /// <summary>
        /// Uses the displayed group's name when there is one; otherwise it builds a temporary group
        /// view model only to read its name.
        /// </summary>
        public string SeriesName(SeriesModel series)
        {
            var item = GetDetailedThumbnailInfo(series);
            if (item != null)
            {
                return item.GroupName;
            }

            // The temporary group is disposed as soon as its name has been read, because it never
            // joins the list.
            using (var temp = KineticsThumbnailsViewModel.CreateKineticCurveGroupViewModel(series))
            {
                return temp.GroupName;
            }
        }

        /// <summary>
        /// Applies the same KineticCurveGroupViewModel filter as GetDetailedThumbnailInfo, copied
        /// into a new list.
        /// </summary>
        private List<KineticCurveGroupViewModel> GetAllGroups()
        {
            return ThumbnailListViewModel.Groups.OfType<KineticCurveGroupViewModel>().ToList();
        }

        public void HandleGroupsChanged()
        {
            ThumbnailListViewModel.HandleGroupsChanged();
        }

        /// <summary>
        /// Rescales only when at least one axis uses Individual scale mode; in any other mode on
        /// both axes the thumbnails are left as they are.
        /// </summary>
        public void RescaleIfNeeded()
        {
            if (ThumbnailListViewModel.ThumbnailXAxisSettingsViewModel.ScaleMode == ScaleMode.Individual ||
                ThumbnailListViewModel.ThumbnailYAxisSettingsViewModel.ScaleMode == ScaleMode.Individual)
            {
                ThumbnailListViewModel.RescaleThumbnails();
            }
        }

        /// <summary>
        /// The model selection is refreshed first, so the list's selected group is computed from
        /// the updated selection.
        /// </summary>
        public void SelectedThumbnailsChanged()
        {
            _model.SeriesSelection.UpdateAll();

            ThumbnailListViewModel.UpdateSelectedGroup();
        }

        /// <summary>
        /// The menu is rebuilt afterwards because the menu items depend on the acceptance state of
        /// the selected series.
        /// </summary>
        public void UpdateAtAcceptanceStateChanged()
        {
            KineticsThumbnailsViewModel.UpdateAcceptanceState(_model.SeriesSelection.SelectedSeriesModels);
            RaisePropertyChanged(() => ThumbnailMenuItems);
        }

        public void UpdateAtClassificationChanged()
        {
            // A classification change can hide series that are selected, so those are deselected
            // before the menu is rebuilt from the selection.
            DeselectHidden();
            RaisePropertyChanged(() => ThumbnailMenuItems);
        }

        public void UpdateThumbnails(IEnumerable<SeriesModel> changedSeries)
        {
            KineticsThumbnailsViewModel.UpdateThumbnails(changedSeries);
            RaisePropertyChanged(() => ThumbnailMenuItems);
        }

        public void UpdateAllThumbnails()
        {
            KineticsThumbnailsViewModel.UpdateThumbnails();
        }

        public void UpdateSelections()
        {
            KineticsThumbnailsViewModel.UpdateSelectionForAllGroups();
        }

        public void ScrollSelectionIntoView()
        {
            ThumbnailListViewModel.ScrollLastSelectedItemIntoView();
        }

        #region IThumbnailAxisScaleCallBack

        /// <summary>
        /// The order matters: the x axis gets the new type's log settings first, then the
        /// thumbnails are rescaled and zoomed fully out, and only then is the outer callback told.
        /// </summary>
        public void ThumbnailTypeChanged()
        {
            ThumbnailListViewModel.ThumbnailXAxisSettingsViewModel.AssignLogSettings(_model.ThumbnailSettings.CurrentXLogAxisSettings);
            ThumbnailListViewModel.RescaleThumbnails();
            ThumbnailListViewModel.ZoomOutAllToMax();
            _callback.ThumbnailTypeChanged();
        }

        public void ThumbnailLogScaleChanged()
        {
            // The thumbnails are regenerated for the new scale before they are rescaled.
            KineticsThumbnailsViewModel.UpdateThumbnails();
            ThumbnailListViewModel.RescaleThumbnails();
            _callback.ThumbnailLogScaleChanged();
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Update the sorting order for the thumbnails.
        /// Sorting is shared with table view and is owned by TableViewModel.
        /// </summary>
        public void UpdateSorting()
        {
            ThumbnailListViewModel.UpdateSorting();
        }
        #endregion

        /// <summary>
        /// Fills the panel from visible and hidden series alike, then rescales the thumbnails to
        /// the new content.
        /// </summary>
        public void PopulateThumbnails()
        {
            KineticsThumbnailsViewModel.PopulateThumbnails(_model.VisibleAndHiddenSeriesModels);
            ThumbnailListViewModel.RescaleThumbnails();
        }

        /// <summary>
        /// Passes new and changed series separately, together with the model's full series list,
        /// and then rescales.
        /// </summary>
        internal void PopulateThumbnails(IEnumerable<SeriesModel> newGroups, IEnumerable<SeriesModel> changedGroups)
        {
            KineticsThumbnailsViewModel.PopulateThumbnails(newGroups, changedGroups, _model.VisibleAndHiddenSeriesModels);
            ThumbnailListViewModel.RescaleThumbnails();
        }

        public void PopulateThumbnailsAndSelectFirstGroupIfAny()
        {
            PopulateThumbnails();
            SelectFirstGroupIfAny();
        }

        public void ClearSelections()
        {
            // Setting an empty list clears the thumbnail selection.
            KineticsThumbnailsViewModel.SetSelected(new List<IThumbnailViewModel>());
        }

        /// <summary>
        /// Clears the model selection first, so that afterwards at most the first group is
        /// selected.
        /// </summary>
        public void SelectFirstGroupIfAny()
        {
            _model.SeriesSelection.ClearAllSelections();
            KineticsThumbnailsViewModel.SelectFirstGroupIfAny();
        }

        /// <summary>
        /// Since there is a chance that the affinity and kinetics settings shares one x axis, we store the values and afterwards restore them.
        /// </summary>
        /// <param name="value"></param>
        public void SetAffinityXAxisLogarithmicScale(bool value)
        {
            // The thumbnail type decides whether the visible x axis also changes: Kinetics writes
            // only to the stored affinity settings.
            if (_model.ThumbnailSettings.ThumbnailType == ThumbnailType.Kinetics)
            {
                _model.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale = value;
            }
            else
            {
                // For non-kinetics thumbnails the value is also written into the stored affinity
                // settings, so the shared x axis can restore it later. Kinetics only changes the
                // stored affinity settings and leaves the axis currently shown alone.
                _model.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale = ThumbnailListViewModel.ThumbnailXAxisSettingsViewModel.IsLogarithmicScale = value;
            }
        }

        /// <summary>
        /// The legend covers the sample curves of hidden series too, so its entries match all
        /// series and not just the visible ones.
        /// </summary>
        public IImageViewModel CreateLegend()
        {
            var curveModels = _model.VisibleAndHiddenSeriesModels.SelectMany(s => s.SampleCurves);
            var legendItems = LegendItemsForCurves(curveModels);

            return new ExportLegendViewModel
            {
                Title = LegendTitle(),
                LegendItems = legendItems
            };
        }

        public static string LegendTitle()
        {
            // The title is the display name of the concentration inject variable type and does not
            // depend on any panel state.
            return EnumDisplayNames.ToDisplayName(InjectVariableType.Concentration);
        }

        /// <summary>
        /// Gives one legend item per distinct colour key, in the order each key first appears, and
        /// rebuilds CurveKeyToLegendKeyDictionary as a side effect.
        /// </summary>
        public List<ILegendItem> LegendItemsForCurves(IEnumerable<ICurveModel> curveModels)
        {
            // Called before any NewLegendKey, so numbering for this legend starts from whatever
            // InitLegendKey sets.
            LegendItem.InitLegendKey();

            var curveKeyToColorKeyMap = new Dictionary<IKey, string>();
            var colorKeyToLegendKeyMap = new Dictionary<string, int>();

            // The LINQ pipeline runs lazily: both maps are filled only while ToList enumerates it.
            // Example: curves A red, B blue, C red give the colour keys red, blue, red; Distinct
            // keeps red and blue, which receive legend keys k1 and k2.
            var legendItems = curveModels
                .Select(curve => GetCurveColorKeyAndUpdateCurveKeyToColorKeyMap(curve, curveKeyToColorKeyMap))
                .Distinct()
                .Select(curveColorKey => CreateLegendItemAndUpdateLegendKeyMap(curveColorKey, colorKeyToLegendKeyMap))
                .ToList<ILegendItem>();

            // Must follow ToList, because the maps are empty until the pipeline has run; for the
            // example it maps A to k1, B to k2 and C to k1.
            UpdateCurveKeyToLegendKeyDictionary(curveKeyToColorKeyMap, colorKeyToLegendKeyMap);

            return legendItems;
        }

        public SeriesViewModel CreateSeriesViewModel(SeriesModel series)
        {
            return new SeriesViewModel(series, _curveColors, _model.GxPFeature,
                _model.MachineLearningFitModelCreator);
        }

        public void UpdateUi()
        {
            UpdateAcceptAndRejectCommandsCanExecuteState();
            RaisePropertyChanged(() => ThumbnailMenuItems);
        }

        public void UpdateAcceptAndRejectCommandsCanExecuteState()
        {
            AcceptanceStateSettingsViewModel.UpdateAcceptAndRejectCommandsCanExecuteState();
        }

        // Private Stuff ********************************************

        private string GetCurveColorKeyAndUpdateCurveKeyToColorKeyMap(ICurveModel curve, Dictionary<IKey, string> curveKeyToColorKeyMap)
        {
            // The colour key is returned for every curve, so the caller's Distinct can work on it.
            string curveColorKey = _model.ColorKeyForCurve(curve);

            // When a curve key appears twice, the colour key from its first occurrence is kept.
            if (!curveKeyToColorKeyMap.ContainsKey(curve.CurveKey))
            {
                curveKeyToColorKeyMap[curve.CurveKey] = curveColorKey;
            }

            return curveColorKey;
        }

        private LegendItem CreateLegendItemAndUpdateLegendKeyMap(
            string curveColorKey, Dictionary<string, int> colorKeyToLegendKeyMap)
        {
            // A legend key is drawn for every colour key that reaches this method; the map keeps
            // the first key recorded for each colour.
            int legendKey = LegendItem.NewLegendKey();

            if (!colorKeyToLegendKeyMap.ContainsKey(curveColorKey))
            {
                colorKeyToLegendKeyMap[curveColorKey] = legendKey;
            }

            // The brush comes from the panel's shared colour map, so the legend matches the
            // thumbnail colours.
            return new LegendItem(legendKey, curveColorKey, ChartColors.GetBrushFromColor(_curveColors.FindColor(curveColorKey)));
        }

        private void UpdateCurveKeyToLegendKeyDictionary(Dictionary<IKey, string> curveKeyToColorKeyMap,
            Dictionary<string, int> colorKeyToLegendKeyMap)
        {
            // Replaced on every call rather than merged, so keys from earlier legends do not
            // remain.
            CurveKeyToLegendKeyDictionary = new Dictionary<IKey, int>();

            foreach (var curveKeyToColorKeyMapItem in curveKeyToColorKeyMap)
            {
                IKey curveKey = curveKeyToColorKeyMapItem.Key;
                // Every colour key stored for a curve also passed through Distinct and received a
                // legend key, so this lookup finds a value.
                var legendKeyIndex = colorKeyToLegendKeyMap[curveKeyToColorKeyMapItem.Value];
                CurveKeyToLegendKeyDictionary[curveKey] = legendKeyIndex;
            }
        }

        /// <summary>
        /// remove hidden, but selected series
        /// </summary>
        public void DeselectHidden()
        {
            // The hidden series are collected into a list before any selection is changed, so the
            // selection is not modified while it is being enumerated.
            var deselect = _model.SeriesSelection
                .SelectedSeriesModels
                .Where(i => !_seriesModelProvider.IsSeriesModelVisible(i))
                .ToList();

            // When nothing is hidden the method returns early and does not call UpdateAll.
            if (!deselect.Any())
            {
                return;
            }

            foreach (var series in deselect)
            {
                _model.SeriesSelection.SetSelection(series, false);
            }

            // Called once after all deselections instead of once per series.
            _model.SeriesSelection.UpdateAll();
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2213:DisposableFieldsShouldBeDisposed",
            MessageId = "<KineticsThumbnailsViewModel>k__BackingField")]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2213:DisposableFieldsShouldBeDisposed",
            MessageId = "<ThumbnailListViewModel>k__BackingField")]
        protected override void Dispose(bool disposing)
        {
            // Owned view models are released only on the first call, and only when disposing is
            // true; the base Dispose runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    ThumbnailListViewModel.Dispose();
                    KineticsThumbnailsViewModel.Dispose();
                    _imageViewModelCollection.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #region IMenuCallBack
        /// <summary>
        /// The thumbnails are updated for the new visibility first, and then any series that became
        /// hidden are removed from the selection.
        /// </summary>
        public void SeriesVisibilityChanged()
        {
            KineticsThumbnailsViewModel.SeriesVisibilityChanged();
            DeselectHidden();
        }
        #endregion
    }
}
