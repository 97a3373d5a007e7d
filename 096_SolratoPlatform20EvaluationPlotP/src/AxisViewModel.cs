/*
 * Presents one plot axis's settings to a view and routes each user change to the plot's shared
 * axis action handler, keyed by this axis's Position. Most getters read the current
 * AxisSettingModel, while setters send the change to the handler and then notify the settings,
 * column and report point callbacks before raising property changes. Column choices, report points
 * and response types are pulled from the handler and cached in observable lists. ChartAxisData
 * then turns the chosen source into axis data for the chart.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    /// <summary>
    /// ViewModel for an axis in a Plot document
    /// </summary>
    public class AxisViewModel : PropertyChangedNotifier
    {
        #region Fields

        /// <summary>
        /// The setting model that getters read from; UpdateModel swaps it out, after which all
        /// bound properties are raised again.
        /// </summary>
        private AxisSettingModel _model;

        /// <summary>
        /// Observable collection of ColumnViewModels that are shown in a combo box.
        /// </summary>
        public ObservableCollection<AxisVariableChoiceViewModel> ColumnViewModels { get; } =
            new ObservableCollection<AxisVariableChoiceViewModel>();

        /// <summary>
        /// Shared handler from the PlotModel, which receives every setting change together with
        /// this axis's Position.
        /// </summary>
        private readonly PlotAxisActionHandler _axisActionHandler;
        private readonly ISelectedColumnCallback _selectedColumnCallback;
        /// <summary>
        /// Notified when the report point or axis source changes, and on the left axis also when
        /// the response type changes.
        /// </summary>
        private readonly ISelectedReportPointCallback _selectedReportPointCallback;
        /// <summary>
        /// Notified after nearly every setting change, including model swaps and report point
        /// refreshes.
        /// </summary>
        private readonly IAxisChangedCallback _settingsChangedCallback;
        private readonly PlotCurvePointSourceDisplayNames _displayNames;
        private readonly IGxPFeature _gxPFeature;
        #endregion

        #region Properties

        public string AxisIdentifier { get; }

        /// <summary>
        /// Gets the axis position.
        /// </summary>
        public AxisPosition Position
        {
            get { return _model.Position; }
            // Writes straight to the model and raises no property change, unlike the other
            // setters.
            set { _model.Position = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this axis can be combined with another horizontal axis.
        /// It can be combined if it is not a bottom axis or no other bottom Axis was in the list before.
        /// When this is set it SHOULD only be used in the xaml for visibility.
        /// </summary>
        public bool CanBeCombined { get; set; }


        /// <summary>
        /// Gets a value indicating whether this axis visible. Controls, whether the Axis is visible in the xaml.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// Indicates whether the axis is locked
        /// </summary>
        public bool IsLocked
        {
            get
            {
                // Lock state comes from the plot's shared feature object, so every axis of one
                // plot reports the same value.
                return _gxPFeature.IsLocked;
            }
        }

        /// <summary>
        /// Indicates whether the axis is lockable
        /// </summary>
        public bool IsLockable
        {
            get
            {
                return _gxPFeature.IsLockable;
            }
        }

        /// <summary>
        /// Each setting setter below follows one pattern: skip an unchanged value, show the busy
        /// cursor, hand the value to the handler, notify callbacks, then raise the change. The
        /// setter never writes _model itself, while the getter keeps reading _model.
        /// </summary>
        public AxisSource AxisSource
        {
            get => _model.AxisSource;
            set
            {
                if (_model.AxisSource == value)
                {
                    return;
                }

                BusyMouseCursor.Show();

                // The axis is identified to the handler by Position, not by AxisIdentifier.
                _axisActionHandler.SetAxisSource(Position, value); 

                _settingsChangedCallback.SettingChanged();
                // A source switch also notifies the report point callback, because the report
                // point shown depends on the source.
                _selectedReportPointCallback.SelectedReportPointChanged();

                RaisePropertyChanged(() => AxisSource);
            }
        }

        /// <summary>
        /// Replaced only when the handler's list differs in content or order, so bindings are not
        /// refreshed for an identical list.
        /// </summary>
        internal ReadOnlyCollection<ReportPointDataModelKey> ReportPoints { get; private set; }

        internal ReportPointDataModelKey SelectedReportPoint
        {
            get { return _model.SelectedReportPoint; }
            set
            {
                // Equals is used so a null current or new value is compared without throwing.
                if (Equals(value, _model.SelectedReportPoint))
                {
                    return;
                }

                BusyMouseCursor.Show();

                _axisActionHandler.SetSelectedReportPoint(Position, value); 

                _settingsChangedCallback.SettingChanged();
                _selectedReportPointCallback.SelectedReportPointChanged();

                RaisePropertyChanged(() => SelectedReportPoint);
            }
        }

        public ReportPointSelectionViewModel ReportPointSelection { get; private set; }

        public ResponseType SelectedResponseType
        {
            get { return _model.SelectedResponseType; }
            set 
            {
                SetSelectedResponseType(value);
            }
        }

        /// <summary>
        /// After the change, UpdateResponseTypes may rebuild the list, SelectedResponseType is
        /// raised, and finally UpdateBoundary tells the callback on left axes only.
        /// </summary>
        public void SetSelectedResponseType(ResponseType value)
        {
            if (_model.SelectedResponseType.Equals(value))
            {
                return;
            }

            BusyMouseCursor.Show();

            _axisActionHandler.SetSelectedResponseType(Position, value); 

            _settingsChangedCallback.SettingChanged();

            UpdateResponseTypes();

            RaisePropertyChanged(() => SelectedResponseType);

            UpdateBoundary();
        }

        /// <summary>
        /// This is the variable in the table data that is supposed to be displayed
        /// </summary>
        public ICurvePointSource SelectedColumn
        {
            get
            {
                // Returns the matching instance from the choice list rather than the model's own
                // object, so the combo box sees an item it contains. If the model's column is not
                // among the choices, the result is null.
                ICurvePointSource retSource = ColumnViewModels
                    .FirstOrDefault(c => c.Column.Equals(_model.SelectedColumn))
                    ?.Column;

                return retSource;
            }
            set
            {
                // A null value is ignored, so a selection can never be cleared through this
                // setter.
                if (Equals(_model.SelectedColumn, value) || value == null)
                {
                    return;
                }

                // Shares the handler update with SetSelectedColumnWithoutUpdate. Only this setter
                // also notifies the column and settings callbacks.
                SetSelectedColumnWithoutUpdate(value);

                // Only left and bottom axes that show a table column notify the column callback.
                // For other positions or sources, just the settings callback runs.
                if (Position == AxisPosition.Left && AxisSource == AxisSource.TableColumn)
                {
                    _selectedColumnCallback?.LeftAxisSelectedColumnChanged();

                }

                if (Position == AxisPosition.Bottom && AxisSource == AxisSource.TableColumn)
                {
                    _selectedColumnCallback?.BottomAxisSelectedColumnChanged();
                }

                _settingsChangedCallback.SettingChanged();
            }
        }

        /// <summary>
        /// Changes the column without the column and settings callbacks and raises only
        /// SelectedColumn. It applies the same null and unchanged guards as the setter.
        /// </summary>
        public void SetSelectedColumnWithoutUpdate(ICurvePointSource value)
        {
            if (Equals(_model.SelectedColumn, value) || value == null)
            {
                return;
            }

            BusyMouseCursor.Show();

            _axisActionHandler.SetSelectedColumn(Position, value); 

            RaisePropertyChanged(() => SelectedColumn);
        }

        /// <summary>
        /// Decides whether a column relies on boundary or curve analysis data in the table. With no
        /// table view model, nothing counts as dependent.
        /// </summary>
        private static bool ColumnDependentOn(ICurvePointSource column, PlotTableViewModel plotTableViewModel)
        {
            if (plotTableViewModel == null)
            {
                return false;
            }

            if (plotTableViewModel.IsDependentOnBoundary(column))
            {
                return true;
            }

            if (plotTableViewModel.IsDependentOnCurveAnalysis(column))
            {
                return true;
            }

            return false;
        }

        private string FindCaption(ICurvePointSource source)
        {
            return _displayNames.FindChartAxisLabel(source);
        }

        private string FindReportPointHeading(ICurvePointSource source)
        {
            // The cast yields null when the source is not a ReportPointSource.
            return _displayNames.FindReportPointHeading(source as ReportPointSource, false);
        }

        public DistributionOrder SelectedDistribution
        {
            // Same pattern as AxisSource, without the report point callback.
            get => _model.SelectedDistribution;
            set
            {
                if (Equals(_model.SelectedDistribution, value))
                {
                    return;
                }

                BusyMouseCursor.Show();

                _axisActionHandler.SetSelectedDistribution(Position, value); 

                _settingsChangedCallback.SettingChanged();

                RaisePropertyChanged(() => SelectedDistribution);
            }
        }

        /// <summary>
        /// The fixed set of distribution orders offered for a combined axis; it is the same four
        /// entries for every axis.
        /// </summary>
        public ObservableCollection<DistributionOrderViewModel> AvailableCombinations { get; } =
            new ObservableCollection<DistributionOrderViewModel>
            {
                new DistributionOrderViewModel(DistributionOrder.RunChannelCycleCurve),
                new DistributionOrderViewModel(DistributionOrder.RunCycleChannelCurve),
                new DistributionOrderViewModel(DistributionOrder.RunFlowcellCycleCurve),
                new DistributionOrderViewModel(DistributionOrder.RunCycleFlowcellCurve),
            };

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="axisIdentifier">The tag to identify the axis.</param>
        /// <param name="model">The used model.</param>
        /// <param name="plotModel">The base plot model.</param>
        /// <param name="selectedColumnCallback">The callback handler that is called when the selected column was changed.</param>
        /// <param name="selectedReportPointCallback">A callback called by way of the <see cref="ISelectedReportPointCallback"/> interface
        /// when the selected report point or response type changes.</param>
        /// <param name="settingsChangedCallback">The callback handler that is called when the selected settings were changed.</param>
        /// <param name="displayNames">Names to display in chart and table.</param>
        public AxisViewModel(
            string axisIdentifier,
            AxisSettingModel model,
            PlotModel plotModel,
            ISelectedColumnCallback selectedColumnCallback,
            ISelectedReportPointCallback selectedReportPointCallback,
            IAxisChangedCallback settingsChangedCallback,
            PlotCurvePointSourceDisplayNames displayNames
            )
        {
            AxisIdentifier = axisIdentifier;
            _model = model;
            // The handler and the lock feature must be assigned before UpdateReportPointSelection,
            // which reads both.
            _axisActionHandler = plotModel.AxisActionHandler;
            _selectedColumnCallback = selectedColumnCallback;
            _selectedReportPointCallback = selectedReportPointCallback;
            _settingsChangedCallback = settingsChangedCallback;
            _displayNames = displayNames;
            // Every axis starts visible, whatever its position.
            Visible = true; // set as initial state for all axis
            _gxPFeature = plotModel.GxPFeature;

            UpdateReportPointSelection();

            // The initial response types come from the PlotModel. Later refreshes read them from
            // the axis action handler instead.
            ResponseTypes = new List<ResponseTypeViewModel>(plotModel.ResponseTypes
                .ConvertAll(t => { return new ResponseTypeViewModel(t); }).ToList());
        }

        /// <summary>
        /// Refreshes the report point list and selection object, then re-raises the properties that
        /// depend on them. Call it after the available report points change.
        /// </summary>
        public void ReportPointsChanged()
        {
            UpdateReportPointSelection();

            _settingsChangedCallback.SettingChanged();

            RaisePropertyChanged(() => ReportPointSelection);
            RaisePropertyChanged(() => SelectedReportPoint);
            RaisePropertyChanged(() => SelectedResponseType);
        }

        #endregion

        /// <summary>
        /// Replaces the underlying axis setting model and refreshes all bound properties.
        /// </summary>
        /// <param name="model">The new model.</param>
        public void UpdateModel(AxisSettingModel model)
        {
            // Swapping the model first means the raises in UpdateProperties already read the new
            // model's values.
            _model = model;
            _settingsChangedCallback.SettingChanged();
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            RaisePropertyChanged(() => SelectedColumn);
            RaisePropertyChanged(() => SelectedDistribution);
            RaisePropertyChanged(() => SelectedResponseType);
            RaisePropertyChanged(() => SelectedReportPoint);
            // The selection view model keeps its own selected item, so it is told to resync
            // besides the raised properties.
            ReportPointSelection.UpdateSelectedReportPoint();
            RaisePropertyChanged(() => AxisSource);
        }

        private void UpdateBoundary()
        {
            // Only the left axis forwards response type changes to the report point callback;
            // other positions do nothing here.
            if (Position == AxisPosition.Left)
            {
                _selectedReportPointCallback.SelectedResponseTypeChanged();
            }
        }

        /// <summary>
        /// Call this method when the column list has changed.
        /// </summary>
        public void ColumnsChanged()
        {
            UpdateProperties();
        }

        private void UpdateReportPointSelection()
        {
            // A copy is taken so that later changes in the handler's collection do not alter the
            // cached list.
            var newReportPoints =
                _axisActionHandler.ReportPoints.ToList()
                    .AsReadOnly();     
            if (ReportPoints == null || !ReportPoints.SequenceEqual(newReportPoints))
            {
                ReportPoints = newReportPoints;
                RaisePropertyChanged(() => ReportPoints);
            }

            // A new selection view model is always built, even when ReportPoints stayed the same.
            // With no report points, the constructor taking only the lock feature is used.
            ReportPointSelection = _axisActionHandler.ReportPoints.Any() ? 
                new ReportPointSelectionViewModel(this, _axisActionHandler.ReportPoints.ToList(), _gxPFeature) : 
                new ReportPointSelectionViewModel(_gxPFeature);
        }

        List<ResponseTypeViewModel> _responseTypes;
        public List<ResponseTypeViewModel> ResponseTypes
        {
            get => _responseTypes;
            private set => SetAndRaise(value, () => ResponseTypes, ref _responseTypes);
        }

        /// <summary>
        /// Replaces the list, notifies the settings callback and raises both the list and the
        /// selected type.
        /// </summary>
        public void SetResponseTypes(List<ResponseTypeViewModel> responseTypes)
        {
            _responseTypes = responseTypes;
            _settingsChangedCallback.SettingChanged();
            RaisePropertyChanged(() => ResponseTypes);
            RaisePropertyChanged(() => SelectedResponseType);
        }

        public void UpdateResponseTypes()
        {
            // Counts decide whether the list changed. When the handler's count matches the cached
            // count, the cached entries are kept even if their contents differ.
            if (_axisActionHandler.ResponseTypes.Count == ResponseTypes.Select(r => r.ResponseType).Count())
            {
                return; // Response types not changed
            }
            SetResponseTypes(_axisActionHandler.ResponseTypes
                .ConvertAll(t => { return new ResponseTypeViewModel(t); }).ToList());
        }

        /// <summary>
        /// Like UpdateResponseTypes but without notifying the settings callback; the private setter
        /// raises ResponseTypes itself.
        /// </summary>
        public void UpdateResponseTypesWithoutCallback()
        {
            if (_axisActionHandler.ResponseTypes.Count == ResponseTypes.Select(r => r.ResponseType).Count())
            {
                return; // Response types not changed
            }
            ResponseTypes = _axisActionHandler.ResponseTypes
                .ConvertAll(t => { return new ResponseTypeViewModel(t); }).ToList();
            RaisePropertyChanged(() => SelectedResponseType);
        }

        public void SetFirstColumnAsSelectedIfInvalid()
        {
            // Only axes showing a table column are corrected. If the choice list is empty,
            // FirstOrDefault gives null and the SelectedColumn setter ignores it, so the old
            // selection stays.
            if (AxisSource == AxisSource.TableColumn &&
                ValidSelectedColumn == false)
            {
                SelectedColumn = ColumnViewModels
                    .Select(c => c.Column)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Uses the SelectedColumn getter, which already returns null when the model's column is
        /// not among the choices.
        /// </summary>
        public bool ValidSelectedColumn => (ColumnViewModels.Any(c => c.Column.Equals(SelectedColumn)));

        /// <summary>
        /// Rebuilds the combo box choices from the handler's chart variables. Clearing first drops
        /// choices that are no longer available.
        /// </summary>
        public void UpdateColumnChoices(PlotTableViewModel plotTableViewModel)
        {
            List<ICurvePointSource> variableSources = _axisActionHandler.AvailableChartVariables.ToList();

            ColumnViewModels.Clear();
            AddColumnChoices(plotTableViewModel, variableSources);
        }

        /// <summary>
        /// Adds the column choices.
        /// </summary>
        /// <param name="plotTableViewModel">The Plot Table View Model.</param>
        /// <param name="variableSources">Variable sources.</param>
        private void AddColumnChoices(PlotTableViewModel plotTableViewModel, List<ICurvePointSource> variableSources)
        {
            foreach (ICurvePointSource column in variableSources)
                AddColumn(column, plotTableViewModel, Position);

            RaisePropertyChanged(() => ColumnViewModels);
            RaisePropertyChanged(() => SelectedColumn);
        }

        /// <summary>
        /// Each column is added once, checked with Equals. A choice is enabled on a None axis, or
        /// when the column does not depend on boundary or curve analysis data.
        /// </summary>
        private void AddColumn(ICurvePointSource column, PlotTableViewModel plotTableViewModel,
            AxisPosition position)
        {
            if (ColumnViewModels.Any(c => c.Column.Equals(column)))
            {
                return;
            }

            ColumnViewModels.Add(
                new AxisVariableChoiceViewModel(column, FindCaption(column), position == AxisPosition.None ||
                                                                            !ColumnDependentOn(column,
                                                                                plotTableViewModel)));
        }
        /// <summary>
        /// Returns null when no report point or column is selected, so callers must handle a
        /// missing axis. An unknown source throws NotImplementedException.
        /// </summary>
        internal IChartAxisData ChartAxisData(PlotModel model, IEnumerable<PlotCurveModel> chartCurves, IList<PlotCurveGroupModel> selectedCurveGroups)
        {
            switch (AxisSource)
            {
                case AxisSource.ReportPoint:
                {
                    if (SelectedReportPoint == null)
                    {
                        return null;
                    }

                    // The source comes from the model's current report point rather than from
                    // SelectedReportPoint.
                    ICurvePointSource curvePointSource = _model.CurrentReportPointSource();
                    var isChByChShown = model.IsChannelByChannel;

                    // The label joins the optional channel prefix, the report point name and its
                    // heading. With prefix "Channel 1;2; " and name "A", it starts "Channel 1;2; A
                    // ".
                    return new NumericColumnChartAxisData(
                        curvePointSource,
                        ChannelByChannelPrefix(isChByChShown, selectedCurveGroups) + SelectedReportPoint.Name + " " +
                        FindReportPointHeading(curvePointSource),
                        FindUnit(curvePointSource, chartCurves));
                }
                case AxisSource.TableColumn:
                {
                    ICurvePointSource columnSelectedColumn = SelectedColumn;
                    if (columnSelectedColumn == null)
                    {
                        return null;
                    }

                    // Text and integer columns get category-style axis data built over all plot
                    // curves. Other formats get a numeric axis.
                    switch (columnSelectedColumn.ValueFormatType)
                    {
                        case ValueFormatType.Text:
                            return new ValueTextChartAxisData(
                                columnSelectedColumn,
                                model.PlotCurves.ToList<ICurveModel>(),
                                FindCaption(columnSelectedColumn),
                                FindUnit(columnSelectedColumn, chartCurves));
                        case ValueFormatType.NoDecimals:
                            return new IntegerColumnTextChartAxisData(
                                columnSelectedColumn,
                                model.PlotCurves.ToList<ICurveModel>(),
                                FindCaption(columnSelectedColumn),
                                FindUnit(columnSelectedColumn, chartCurves));
                        default:
                            return new NumericColumnChartAxisData(
                                columnSelectedColumn,
                                FindCaption(columnSelectedColumn),
                                FindUnit(columnSelectedColumn, chartCurves));
                    }
                }
                
                case AxisSource.Combined:
                    // A combined axis ignores the column and report point and lays out the curves
                    // by the selected distribution order, using each curve's FirstCurve.
                    return new DistributionChartAxisData(
                        SelectedDistribution,
                        chartCurves.Select(c => c.FirstCurve).ToList());
                default:
                    throw new NotImplementedException("unknown source type");
            }
        }
        /// <summary>
        /// Read-only format derived from the source. Report points always use three-digit fixed or
        /// scientific format, combined axes use no decimals, and a missing column falls back to
        /// Text.
        /// </summary>
        public ValueFormatType ValueFormatType
        {
            get
            {
                switch (AxisSource)
                {
                    case AxisSource.ReportPoint:
                        return ValueFormatType.ThreeDigitsFixedPointOrScientific;

                    case AxisSource.TableColumn:
                        ICurvePointSource source = SelectedColumn;
                        if (source == null)
                        {
                            return ValueFormatType.Text;
                        }

                        return source.ValueFormatType;

                    case AxisSource.Combined:
                        return ValueFormatType.NoDecimals;

                    default:
                        throw new InvalidOperationException("unknown source type");
                }
            }
        }

        /// <summary>
        /// Adds a prefix only when channel-by-channel display is on and the axis has a position.
        /// Left axes list the channels of each group's first primary curve, and bottom axes those
        /// of its first secondary curve, without duplicates. Every group must hold at least one
        /// such curve, or First throws.
        /// </summary>
        private string ChannelByChannelPrefix(bool isChByChShown, IList<PlotCurveGroupModel> plotCurveGroupModels)
        {
            string prefix = "";
            if (isChByChShown && (Position != AxisPosition.None))
            {
                prefix = "Channel ";
                var channels = new List<string>();
                if (Position == AxisPosition.Left)
                {
                    channels = plotCurveGroupModels.Select(g => g.PrimaryCurves.First()).Select(c => c.FlowChannelAsString).Distinct().ToList();
                }

                if (Position == AxisPosition.Bottom)
                {
                    channels = plotCurveGroupModels.Select(g => g.SecondaryCurves.First()).Select(c => c.FlowChannelAsString).Distinct().ToList();
                }

                // For positions other than Left and Bottom, the channel list stays empty and the
                // prefix becomes "Channel" followed by two spaces.
                prefix += GetChByChAxisExtraLabel(channels) + " ";
            }

            return prefix;
        }

        private static string FindUnit(ICurvePointSource source, IEnumerable<PlotCurveModel> curves)
        {
            return PlotCurvePointSourceDisplayNames.FindChartAxisUnit(source, curves);
        }
        private static string GetChByChAxisExtraLabel(IEnumerable<string> channels)
        {
            // Ends every channel with a semicolon, so ["1", "2"] gives "1;2;" and an empty list
            // gives "".
            return channels.Aggregate("", (current, channel) => current + channel + ";");
        }

        /// <summary>
        /// If axis shows report point, returns the selected <see cref="InjectionTypeAndIndexModel"/>, else null.
        /// </summary>
        /// <returns>The selected index model.</returns>
        public InjectionTypeAndIndexModel SelectedInject()
        {
            // Returns null unless the axis shows a report point that is selected and carries an
            // injection.
            if (AxisSource != AxisSource.ReportPoint)
            {
                return null;
            }

            if (SelectedReportPoint == null)
            {
                return null;
            }

            if (SelectedReportPoint.HasInjection == false)
            {
                return null;
            }

            return SelectedReportPoint.InjectionTypeAndIndexModel;
        }
    }
}
