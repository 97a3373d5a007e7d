/*
 * Shows epitope-binning results as a bin chart. The constructor registers handlers with the update
 * module for result, grouping, naming, exclusion, marker, connection-selection and table-column
 * triggers, then builds the chart once. Most handlers lead to UpdateMetadataAndResults, which
 * refreshes the metadata choices, only while the tag layer is visible, and then rebuilds groups,
 * connections, the selection flag and the legend from the shared BinChartModel. Sector tooltips
 * and indices are read from the metadata provider, so the provider is updated before results are
 * rebuilt.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.BinChart.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.BinChart
{
    public class BinChartViewModel : PropertyChangedNotifier, IBinChart, IBinChartToggleSelectionProvider
    {
        private readonly BinChartModel _binChartModel;
        private readonly IBinChartMetadataProvider _metadataProvider;
        private readonly IBinChartColumnProvider _columnProvider;
        private readonly ICurvePointSourceDisplayNames _curvePointSourceDisplayNames;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        private readonly IUpdateModule _updater;
        private readonly IGxPFeature _gxPFeature;

        private IReadOnlyCollection<IBinGroup> _groups;
        /// <summary>
        /// The setter compares references, so each rebuild assigns a new list and always raises the
        /// change notification, even if the contents match.
        /// </summary>
        public IReadOnlyCollection<IBinGroup> Groups
        {
            get { return _groups; }
            private set
            {
                if (ReferenceEquals(value, _groups)) return;
                _groups = value;

                RaisePropertyChanged(() => Groups);
            }
        }
        /// <summary>
        /// Shared with every connection view model and given the current connections after each
        /// rebuild; DeselectAllCommand runs through it.
        /// </summary>
        private readonly BinChartSelectionHandler _selectionHandler;

        private IReadOnlyCollection<IBinConnection> _connections;
        public IReadOnlyCollection<IBinConnection> Connections
        {
            get { return _connections; }
            private set
            {
                if (ReferenceEquals(value, _connections)) return;
                _connections = value;

                RaisePropertyChanged(() => Connections);
            }
        }

        private bool _isAnythingSelected;
        /// <summary>
        /// Derived state: it is recomputed from Connections after each rebuild and on each
        /// connection-selection trigger.
        /// </summary>
        public bool IsAnythingSelected
        {
            get { return _isAnythingSelected; }
            set
            {
                if (Equals(value, _isAnythingSelected)) return;

                _isAnythingSelected = value;
                RaisePropertyChanged(() => IsAnythingSelected);
            }
        }

        public ICommand DeselectAllCommand { get; }

        public IReadOnlyCollection<IMenuItemViewModel> MenuItems { get; }
        public bool IsExpanded { get; set; }
        public int SelectedChartSettingTab { get; set; }

        /// <summary>
        /// The value lives in the model, so other users of the model see it; this setter only adds
        /// the change notification.
        /// </summary>
        public bool IsConnectionLayerVisible
        {
            get { return _binChartModel.IsConnectionLayerVisible; }
            set
            {
                if (Equals(value, _binChartModel.IsConnectionLayerVisible)) return;

                _binChartModel.IsConnectionLayerVisible = value;
                RaisePropertyChanged(() => IsConnectionLayerVisible);
            }
        }

        /// <summary>
        /// The model flag is set first because UpdateMetadataIfVisible reads it; turning the layer
        /// on refreshes the metadata that was skipped while it was hidden.
        /// </summary>
        public bool IsTagLayerVisible
        {
            get { return _binChartModel.IsTagLayerVisible; }
            set
            {
                if (Equals(value, _binChartModel.IsTagLayerVisible)) return;

                _binChartModel.IsTagLayerVisible = value;
                UpdateMetadataIfVisible();
                RaisePropertyChanged(() => IsTagLayerVisible);

                // Legend visibility depends on this flag, so it is refreshed after the change.
                _legendViewModel.UpdateLegendVisibility();
            }
        }

        public bool IsMarkerLayerVisible
        {
            // The state lives in the marker callback; a change made there reaches the view through
            // UpdateAfterShowMarkersChanged.
            get
            {
                return _showHideMarkersCallback.IsCurveMarkersShown;
            }
            set
            {
                if (Equals(value, _showHideMarkersCallback.IsCurveMarkersShown)) return;
                _showHideMarkersCallback.CurveMarkersVisible(value);
                RaisePropertyChanged(() => IsMarkerLayerVisible);
            }
        }

        /// <summary>
        /// It forwards to the model without raising a change notification.
        /// </summary>
        public bool IsToggleSelection
        {
            get{ return _binChartModel.IsToggleSelection;}
            set { _binChartModel.IsToggleSelection = value; }
        }

        private bool _isSelectionVisible = true;
        public bool IsSelectionVisible
        {
            get { return _isSelectionVisible; }
            set
            {
                if (Equals(value, _isSelectionVisible)) return;

                _isSelectionVisible = value;
                RaisePropertyChanged(() => IsSelectionVisible);
            }
        }

        public BinChartAntibodyOrder AntibodyOrder
        {
            get { return _metadataProvider.AntibodyOrder; }
            // The provider is given the new order first, so the rebuilt metadata and sector
            // indices use it.
            set
            {
                if (Equals(value, _metadataProvider.AntibodyOrder)) return;
                
                _metadataProvider.UpdateMetadata(value);
                
                RaisePropertyChanged(() => AntibodyOrder);
                UpdateMetadataAndResults();
            }
        }

        private BinChartMetadataChoiceViewModel _selectedMetadataChoice;
        public BinChartMetadataChoiceViewModel SelectedMetadataChoice
        {
            get { return _selectedMetadataChoice; }
            // The provider is updated with the choice's source, or null when the choice is
            // cleared, before the field changes and the chart is rebuilt.
            set
            {
                if (Equals(value, _selectedMetadataChoice)) return;

                _metadataProvider.UpdateMetadata(value?.CurvePointSource);
                _selectedMetadataChoice = value;
                    
                RaisePropertyChanged(() => SelectedMetadataChoice);
                UpdateMetadataAndResults();
            }
        }

        private IEnumerable<BinChartMetadataChoiceViewModel> _metadataChoices;
        /// <summary>
        /// The setter compares references, so each refresh raises a change notification because it
        /// builds a new list.
        /// </summary>
        public IEnumerable<BinChartMetadataChoiceViewModel> MetadataChoices
        {
            get { return _metadataChoices; }
            private set
            {
                if (ReferenceEquals(value, _metadataChoices)) return;
                _metadataChoices = value;

                RaisePropertyChanged(() => MetadataChoices);
            }
        }

        public ClipboardActions ClipboardActions { get; }
        private readonly BinChartLegendViewModel _legendViewModel;
        public IBinLegend Legend { get { return _legendViewModel; } }

        public ChartClipboardSquareViewModel ChartClipboardViewModel { get; }

        public IEpitopeBinningBinGroupingProvider BinGrouper => _binChartModel.BinGrouper;
        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// _legendViewModel and _selectionHandler must exist before the closing
        /// UpdateMetadataAndResults call, because UpdateResults uses both.
        /// </summary>
        public BinChartViewModel(BinChartModel binChartModel, IBinChartMetadataProvider metadataProvider, IBinChartColumnProvider columnProvider, ICurvePointSourceDisplayNames curvePointSourceDisplayNames, IGxPFeature gxPFeature, IShowHideMarkersCallback showHideMarkersCallback, IUpdateModule updater)
        {
            _binChartModel = binChartModel;
            _metadataProvider = metadataProvider;
            _columnProvider = columnProvider;
            _curvePointSourceDisplayNames = curvePointSourceDisplayNames;
            _showHideMarkersCallback = showHideMarkersCallback;
            _updater = updater;
            _gxPFeature = gxPFeature;

            // Each registration ties triggers to one handler and passes an empty list as the third
            // argument; results and bin grouping share a single handler.
            updater.RegisterUpdateDependency(new[]{UpdateTriggers.EpitopeBinningResultsChanged, UpdateTriggers.EpitopeBinningBinGroupingChanged}, UpdateAfterResultsOrBinGroupingChanged, Enumerable.Empty<Trigger>());
            updater.RegisterUpdateDependency(new[]{UpdateTriggers.EpitopeBinningGroupingChanged}, UpdateAfterGroupingChanged, Enumerable.Empty<Trigger>());
            updater.RegisterUpdateDependency(new[]{UpdateTriggers.EpitopeBinningAntibodyNamingTypeChanged}, UpdateAfterNamingChanged, Enumerable.Empty<Trigger>());
            updater.RegisterUpdateDependency(new[]{UpdateTriggers.EpitopeBinningCurveExcluded}, UpdateAfterCurveExcluded, Enumerable.Empty<Trigger>());
            updater.RegisterUpdateDependency(new[]{UpdateTriggers.EpitopeBinningCurveMarkersChanged}, UpdateAfterCurveMarkersChanged, Enumerable.Empty<Trigger>());
            updater.RegisterUpdateDependency(new[]{UpdateTriggers.BinChartConnectionSelectionChanged}, UpdateAfterConnectionSelectionChanged, Enumerable.Empty<Trigger>());
            updater.RegisterUpdateDependency(new[]{UpdateTriggers.TableColumnSelectionChanged}, UpdateAfterTableColumnSelectionChanged, Enumerable.Empty<Trigger>());
            
            ClipboardActions = new ClipboardActions();
            ChartClipboardViewModel = new ChartClipboardSquareViewModel(ClipboardActions);
            // The handler receives this view model.
            _selectionHandler = new BinChartSelectionHandler(this);
            DeselectAllCommand = new DelegateCommand(_selectionHandler.DeselectAll);
            
            MenuItems = ChartContextMenu.ClipboardMenuItems(ClipboardActions, true).ToList();
            _legendViewModel = new BinChartLegendViewModel(_binChartModel, _metadataProvider, _curvePointSourceDisplayNames, _gxPFeature);

            UpdateMetadataAndResults();
        }

        private void UpdateAfterResultsOrBinGroupingChanged()
        {
            // Only a custom column group needs its metadata refreshed when results or bin grouping
            // change; other metadata stays as it is and only results are rebuilt.
            if (_metadataProvider.SelectedMetadataSource?.ColumnGroup == ColumnGroupType.Custom) UpdateMetadataIfVisible();
            UpdateResults();
        }

        private void UpdateAfterGroupingChanged()
        {
            UpdateMetadataAndResults();
        }

        private void UpdateAfterNamingChanged()
        {
            UpdateMetadataAndResults();
        }

        private void UpdateAfterCurveExcluded()
        {
            UpdateMetadataAndResults();
        }

        private void UpdateAfterCurveMarkersChanged()
        {
            UpdateMetadataAndResults();
        }

        private void UpdateAfterConnectionSelectionChanged()
        {
            // A selection change alters no structure, so only the flag is recomputed.
            UpdateIsAnythingSelected();
        }
        
        private void UpdateAfterTableColumnSelectionChanged()
        {
            UpdateMetadataAndResults();
        }

        /// <summary>
        /// Public so the marker visibility changes made elsewhere can update the view.
        /// </summary>
        public void UpdateAfterShowMarkersChanged()
        {
            RaisePropertyChanged(() => IsMarkerLayerVisible);
        }
        
        /// <summary>
        /// Metadata goes first, so the sectors built by UpdateResults read the updated provider.
        /// </summary>
        private void UpdateMetadataAndResults()
        {
            UpdateMetadataIfVisible();
            UpdateResults();
        }
        
        /// <summary>
        /// While the tag layer is hidden, the choices and the selection are left as they are.
        /// </summary>
        private void UpdateMetadataIfVisible()
        {
            if (!_binChartModel.IsTagLayerVisible) return;
            
            _metadataProvider.UpdateMetadata();
            // A new choice is created for each current column, with a display description looked
            // up from the column's source.
            MetadataChoices = _columnProvider.CurrentColumns.Select(s => new BinChartMetadataChoiceViewModel(s, _curvePointSourceDisplayNames.FindVariableDescription(s.Source))).ToList();
            // The selection is matched to the provider's source by RepresentsSameColumn; with no
            // source or no match it becomes null.
            SelectedMetadataChoice = _metadataProvider.SelectedMetadataSource == null ? null : MetadataChoices.FirstOrDefault(c => _metadataProvider.SelectedMetadataSource.RepresentsSameColumn(c.CurvePointSource));
        }

        /// <summary>
        /// Reads results and names from the model at the time of the call, then rebuilds everything
        /// shown, ending with the legend contents.
        /// </summary>
        private void UpdateResults()
        {
            var results = _binChartModel.Results;
            var nameRetriever = _binChartModel.NameProvider;

            UpdateBinGroups(results, nameRetriever);
            UpdateConnections(results);
            UpdateIsAnythingSelected();
            
            _legendViewModel.UpdateLegendContents();
        }

        /// <summary>
        /// Each bin list in each grouping collection becomes one group. An empty group is added
        /// after each collection, so two collections of 3 and 2 bins give 3+1+2+1 = 7 groups.
        /// </summary>
        private void UpdateBinGroups(EpitopeBinningResults results, IAntibodyNameProvider nameRetriever)
        {
            var groups = new List<BinChartGroupViewModel>();
            BinGroupingResults groupingResults = BinGrouper.GetGrouping();
            // This header starts every sector tooltip; it is "(Empty)" when no metadata source is
            // selected.
            var header = _metadataProvider.SelectedMetadataSource == null ? "(Empty)" : _curvePointSourceDisplayNames.FindVariableDescription(_metadataProvider.SelectedMetadataSource.Source);

            foreach (GroupingCollection<AntibodyIdentifier> collection in groupingResults)
            {
                foreach (IEnumerable<AntibodyIdentifier> binList in collection)
                {
                    var bins = binList.ToList();
                    AntibodyData firstBinAntibody = results.GetAntibodyData(bins.First());
                    // The bin id and name come from the first antibody, so the whole bin is
                    // skipped when that antibody has no data, even if later ones do.
                    if (firstBinAntibody == null) continue;
                    int binId = firstBinAntibody.BinId;
                    string binName = Formatter.FormatInteger(binId);

                    // Antibodies without data are dropped, so a group can hold fewer sectors than
                    // its bin list has entries.
                    var sectors = bins.Select(results.GetAntibodyData).Where(antibody=>antibody!=null).Select(antibody => CreateSectorViewModel(results, nameRetriever, binName, antibody, header)).ToList();
                    groups.Add(new BinChartGroupViewModel(binId, binName, sectors));
                }
                groups.Add(new BinChartGroupViewModel());
            }

            Groups = groups;
        }

        private BinChartSectorViewModel CreateSectorViewModel(EpitopeBinningResults results, IAntibodyNameProvider nameRetriever, string binName, AntibodyData antibody, string header)
        {
            // The full name is the key for both the metadata lookup and the sector's index.
            string name = nameRetriever.GetFullName(antibody.Antibody);
            BinChartMetadataAndIndex metadataAndIndex = _metadataProvider.GetMetadataAndIndex(name);
            // The tooltip is the header, a tab, then the metadata text for the selected source.
            var toolTip = header + "\t" + BinChartMetadataTexts.GetMetadataText(metadataAndIndex.Metadata, _metadataProvider.SelectedMetadataSource);
            int index = metadataAndIndex.Index;

            return new BinChartSectorViewModel(results, binName, antibody.Antibody, nameRetriever, index, toolTip);
        }

        private void UpdateConnections(EpitopeBinningResults results)
        {
            IReadOnlyCollection<BinChartConnectionModel> connections = BinChartModel.GetConnections(results);
            // Ids are positions in the model list: with 3 connections they are 0, 1 and 2.
            var connectionViewModels = connections.Zip(Enumerable.Range(0, connections.Count),
                (model, id) => new {model, id}).Select(c =>
                    new BinChartConnectionViewModel(_updater, _selectionHandler, c.id, c.model.StartId, c.model.StopId,
                        BinChartConverters.ToChartType(c.model.Direction), BinChartConverters.ToChartType(c.model.Weight))).ToList();

            // The property is set before the handler receives the list, so both hold the same view
            // models.
            Connections = connectionViewModels;
            _selectionHandler.AssignConnections(connectionViewModels);
        }

        private void UpdateIsAnythingSelected()
        {
            // The result is false when there are no connections.
            IsAnythingSelected = Connections.Any(c => c.IsSelected);
        }
    }
}
