/*
 * Settings-panel view model for plot boundaries. It owns the current boundaries table view model
 * and acts as the cut-off callback for that table's rows. The table view model is rebuilt when the
 * mode, curve analysis or group source changes: the old one is disposed, the shared
 * BoundariesSettings is pointed at the left-axis column and groups for screen builds, and
 * CreateBoundaryViewModel picks a concrete type from the mode. Notifications from rows arrive
 * through the explicit ICutOffCallback members. These update the cut-off level in the settings,
 * tell the plot model which column changed, and pass the event on to the outer callback. The
 * per-mode status and table properties let the panel show an inline table only while the separate
 * table is not shown.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public sealed class BoundariesSettingsViewModel : ExpandableSettingItemViewModelBase, ICutOffCallback, IBoundaryLineViewModel
    {
        private readonly PlotModel _plotModel;
        private readonly BoundariesSettings _model;
        private readonly IGroupSelector _groupSelector;
        /// <summary>
        /// Wraps the screen selector and is used instead of it for image builds. In that case the
        /// settings are not re-pointed at the current groups.
        /// </summary>
        private readonly IGroupSelector _imageGroupSelector;
        private readonly IDialogService _dialogService;
        private readonly IBoundariesSettingsViewModelCallback _callback;
        /// <summary>
        /// Connectors notified after a reference-line response change. Null means there are none.
        /// </summary>
        public ReadOnlyCollection<IReferenceLineConnectorCallback> ReferenceLineConnectorCallback { get; set; }
        /// <summary>
        /// Set from outside without a change notification. While it is true, every per-mode inline
        /// table property returns null and every UsedAndTableHidden flag is false.
        /// </summary>
        public bool BoundaryTableShown { get; set; }

        /// <summary>
        /// Status texts returned by the per-mode AppliedString properties.
        /// </summary>
        private const string Applied = "Applied";
        private const string NotApplied = "Not applied";
        /// <summary>
        /// Replaced on every rebuild and disposed before its replacement is created.
        /// </summary>
        internal IBoundariesViewModel BoundariesViewModel;

        internal BoundariesSettingsViewModel(PlotModel plotModel, IGroupSelector groupSelector,
        IDialogService dialogService, IBoundariesSettingsViewModelCallback callback) : base("Boundaries")
        {
            _plotModel = plotModel;
            _model = plotModel.BoundariesSettings;      
            _groupSelector = groupSelector;
            _imageGroupSelector = new ImageGroupSelector(_groupSelector);
            _dialogService = dialogService;
            GxPFeature = plotModel.GxPFeature;
            _callback = callback;
            BoundaryTableShown = false;

            // First build: there is no old table to dispose or hide, groups are read from the
            // stored entity, and the table is not shown.
            UpdateBoundaryViewModel(hideTable: true, forScreen: true, fromEntity: true);
            UpdateTitle();
        }

        public BoundariesMode BoundariesMode
        {
            get => _model.BoundariesMode;
            set
            {
                if (_model.BoundariesMode == value)
                {
                    return;
                }

                // Order matters here. The mode is handed to the plot model before the rebuild,
                // which chooses the table type from the settings' current mode, and groups are
                // rebuilt without reading the entity.
                BusyMouseCursor.Show();
                _plotModel.SetBoundariesMode(value);
                UpdateBoundaryViewModel(false, true, false);
                _callback.RankingModeChangedHandler();
                RaisePropertyChanged(()=>BoundariesMode);
            }
        }

        /// <summary>
        /// Image builds use the wrapping selector and leave the settings' column and groups
        /// unchanged. No table is shown for them.
        /// </summary>
        public void UpdateBoundaryViewModelForImage()
        {
            UpdateBoundaryViewModel(hideTable: false, forScreen: false, fromEntity: false);
        }

        public void UpdateBoundaryViewModelForScreen(bool createFromEntity)
        {
            UpdateBoundaryViewModel(hideTable: false, forScreen: true, fromEntity: createFromEntity);
        }

        /// <summary>
        /// Rebuilds from the stored entity. The caller decides whether the table may appear, and
        /// the title is then refreshed to follow the mode.
        /// </summary>
        public void UpdateAfterBoundaryOrCurveAnalysisModeChanged(bool allowBoundariesTableToBeVisible)
        {
            UpdateBoundaryViewModel(hideTable: !allowBoundariesTableToBeVisible, forScreen: true, fromEntity:true);
            // Some controls, such as the algorithms, need to update their values from the new or updated boundary.
            RaisePropertyChanged(() => BoundariesMode);
            UpdateTitle();
        }

        /// <summary>
        /// Requires at least one report point and a left axis showing report-point data.
        /// ColumnChanged re-announces it when the axis column changes.
        /// </summary>
        public bool IsBindingLevelScreenCutOffEnabled => IsControlEnabled && IsReportPointOnYAxis;
        public bool IsBindingLevelScreenCutOffVisible => _model.IsBindingLevelScreenCutOffFeatureAvailable;

        public bool IsControlEnabled => _plotModel.ReportPoints.Any();

        public bool IsLocked => GxPFeature.IsLocked;

        public bool IsLockable => GxPFeature.IsLockable;

        public IGxPFeature GxPFeature { get; }

        private bool IsReportPointOnYAxis => _plotModel.LeftAxis.AxisSource == AxisSource.ReportPoint;

        /// <summary>
        /// hideTable only matters for screen builds. The table is shown only when forScreen is
        /// true, hideTable is false, the mode is not None, and a view model was created.
        /// </summary>
        private void UpdateBoundaryViewModel(bool hideTable, bool forScreen, bool fromEntity)
        {
            if (BoundariesViewModel != null)
            {
                // The previous table view model is disposed before its replacement is created.
                BoundariesViewModel.Dispose();

                if (forScreen)
                {
                    // Hide old table now.
                    _callback.HideTable();
                }
            }

            IGroupSelector groupSelector;
            if (forScreen)
            {
                // Screen builds first point the shared settings at the left-axis column and the
                // current groups, because the new table view model reads its per-group boundaries
                // from these settings.
                _model.SetCurrentColumn(_plotModel.LeftAxis.CurrentSource);
                _model.SetGroups(_groupSelector.Groups, fromEntity);
                groupSelector = _groupSelector;
            }
            else
            {
                groupSelector = _imageGroupSelector;
            }

            BoundariesViewModel = CreateBoundaryViewModel(groupSelector);

            if (BoundariesViewModel != null && forScreen && !hideTable && BoundariesMode != BoundariesMode.None)
            {
                _callback.ShowTable(BoundariesViewModel);
            }
        }

        public void UpdateTitle()
        {
            // Any mode not matched below falls through to the same text as None.
            if (_plotModel.BoundariesSettings.BoundariesMode == BoundariesMode.CutOffControlBased)
            {
                Title = "Boundaries: Control based";
            }
            else if (_plotModel.BoundariesSettings.BoundariesMode == BoundariesMode.CutOffBindingLevelScreen)
            {
                Title = "Boundaries: Binding level screen";
            }
            else if (_plotModel.BoundariesSettings.BoundariesMode == BoundariesMode.CutOffManual)
            {
                Title = "Boundaries: Manual";
            }
            else if (_plotModel.BoundariesSettings.BoundariesMode == BoundariesMode.Ranking)
            {
                Title = "Boundaries: Ranking";
            }
            else if (_plotModel.BoundariesSettings.BoundariesMode == BoundariesMode.None)
            {
                Title = "Boundaries: None";
            }
            else
            {
                Title = "Boundaries: None";
            }
        }

        public void ColumnChanged()
        {
            RaisePropertyChanged(() => IsBindingLevelScreenCutOffEnabled);
            // In None mode, the table is hidden whenever the column changes.
            if (_model.BoundariesMode == BoundariesMode.None)
            {
                _callback.HideTable();
            }
        }

        internal void UpdateBoundaries()
        {
            // Passes itself so the new boundaries report back through the ICutOffCallback members
            // below.
            BoundariesViewModel.CreateBoundaries(this);
            _callback.BoundaryUpdated();
        }

        void ICutOffCallback.BoundaryUpdated()
        {
            _callback.BoundaryUpdated();
        }

        /// <summary>
        /// For row edits, the settings recompute their cut-off level first, then the plot is
        /// updated for the CutOff column, and only then is the outer callback told.
        /// </summary>
        void ICutOffCallback.BoundaryChanged()
        {
            _model.UpdateCutOffLevel();
            _plotModel.UpdateAfterBoundariesChanged(BoundaryColumnType.CutOff);
            _callback.BoundaryChanged();
        }

        /// <summary>
        /// Same order as BoundaryChanged, but the caller names the column and the outer callback
        /// receives the reference-line variant.
        /// </summary>
        void ICutOffCallback.BoundaryChangedFromReferenceLine(BoundaryColumnType type)
        {
            _model.UpdateCutOffLevel();
            _plotModel.UpdateAfterBoundariesChanged(type);
            _callback.BoundaryChangedFromReferenceLine();
        }

        /// <summary>
        /// Marker setting changes skip UpdateCutOffLevel. Only the plot and the outer callback are
        /// refreshed for the given column.
        /// </summary>
        void ICutOffCallback.BindingLevelUpdated(BoundaryColumnType type)
        {
            _plotModel.UpdateAfterBoundariesChanged(type);
            _callback.BindingLevelUpdated();
        }

        /// <summary>
        /// After the plot update, the outer callback is told first and then each connected
        /// reference line. Unlike the other members, this one tolerates a null outer callback.
        /// </summary>
        void ICutOffCallback.UpdateAfterRefLineResponseChanged()
        {
            _model.UpdateCutOffLevel();
            _plotModel.UpdateAfterBoundariesChanged(BoundaryColumnType.CutOff);
            _callback?.UpdateAfterRefLineResponseChanged(this);
            if (ReferenceLineConnectorCallback != null)
            {
                foreach (var refLine in ReferenceLineConnectorCallback)
                {
                    refLine.UpdateAfterResponseChanged();
                }
            }
        }

        /// <summary>
        /// Each mode maps to one view model type. All modes except None receive the settings, the
        /// chosen selector, this object as callback and the GxP feature. Any other mode throws
        /// NotImplementedException carrying the mode's name.
        /// </summary>
        private IBoundariesViewModel CreateBoundaryViewModel(IGroupSelector groupSelector)
        {
            var boundariesMode = _model.BoundariesMode;
            switch (boundariesMode)
            {
                case BoundariesMode.None:
                    return new NoBoundariesViewModel();
                case BoundariesMode.CutOffManual:
                    return new ManualCutOffViewModel(_model, groupSelector, this, GxPFeature);
                case BoundariesMode.CutOffControlBased:
                    return new ControlBasedCutOffViewModel(_model, groupSelector, this, GxPFeature);
                case BoundariesMode.CutOffBindingLevelScreen:
                    return new BindingLevelScreenCutOffViewModel(_model, groupSelector, this, GxPFeature);
                case BoundariesMode.Ranking:
                    // The ranking edit command receives this object, the settings and the dialog
                    // service, and is exposed as a DelegateCommand wrapping its Execute.
                    EditRankingsCommand editRankingsCommand = new EditRankingsCommand(this, _model, _dialogService);
                    return new RankingsViewModel(_model, new DelegateCommand(editRankingsCommand.Execute),
                        groupSelector, this, GxPFeature);
                default:
                    throw new System.NotImplementedException(_model.BoundariesMode.ToString());
            }
        }

        public bool IsControlBasedCutOffUsedAndTableHidden
        {
            // False while the separate table is shown, so the inline summary appears only when
            // that table is hidden.
            get { return _model.IsControlBasedCutOffUsed && !BoundaryTableShown; }
        }
        public string ControlBasedCutOffAppliedString
        {
            get
            {
                // Reports whether the settings mark control-based cut-offs as used, whatever the
                // current mode is.
                if (!_model.IsControlBasedCutOffUsed)
                {
                    return NotApplied;
                }
                return Applied;
            }
        }

        public ObservableCollection<ControlBasedCutOff> ControlBasedCutOffTable
        {
            get
            {
                // Null while the separate table is shown or another mode is active. The as-cast
                // also yields null if the current view model is of another type.
                if (BoundaryTableShown || BoundariesMode != BoundariesMode.CutOffControlBased)
                {
                    return null;
                }

                return (BoundariesViewModel as ControlBasedCutOffViewModel)?.Boundaries;
            }
        }

        public bool IsBindingLevelScreenCutOffUsedAndTableHidden
        {
            get { return _model.IsBindingLevelScreenCutOffUsed && !BoundaryTableShown; }
        }
        public string BindingLevelScreenAppliedString
        {
            get
            {
                if (!_model.IsBindingLevelScreenCutOffUsed)
                {
                    return NotApplied;
                }
                return Applied;
            }
        }

        public ObservableCollection<BindingLevelCutOff> BindingLevelScreenCutOffTable
        {
            get
            {
                // Same rule as ControlBasedCutOffTable, applied to the binding-level screen rows.
                if (BoundaryTableShown || BoundariesMode != BoundariesMode.CutOffBindingLevelScreen)
                {
                    return null;
                }

                return (BoundariesViewModel as BindingLevelScreenCutOffViewModel)?.Boundaries;
            }
        }

        public bool IsManualCutOffUsedAndTableHidden
        {
            get { return _model.IsManualCutOffUsed && !BoundaryTableShown; }
        }
        public string ManualCutOffAppliedString
        {
            get
            {
                if (!_model.IsManualCutOffUsed)
                {
                    return NotApplied;
                }
                return Applied;
            }
        }

        public ObservableCollection<ManualCutOff> ManualCutOffTable
        {
            get
            {
                // Same rule as ControlBasedCutOffTable, applied to the manual cut-off rows.
                if (BoundaryTableShown || BoundariesMode != BoundariesMode.CutOffManual)
                {
                    return null;
                }

                return (BoundariesViewModel as ManualCutOffViewModel)?.Boundaries;
            }
        }

        public bool IsRankingUsedAndTableHidden
        {
            get { return _model.IsRankingUsed && !BoundaryTableShown; }
        }
        public string RankingAppliedString
        {
            get
            {
                if (!_model.IsRankingUsed)
                {
                    return NotApplied;
                }
                return Applied;
            }
        }

        public RankingsViewModel RankingViewModel
        {
            get
            {
                // Same rule again, but it returns the rankings view model itself rather than a row
                // collection.
                if (BoundaryTableShown || BoundariesMode != BoundariesMode.Ranking)
                {
                    return null;
                }

                return BoundariesViewModel as RankingsViewModel;
            }
        }

        /// <summary>
        /// A new command is created on each read. It shows whichever table view model is current
        /// when it runs, not the one present when the command was created.
        /// </summary>
        public ICommand ShowTableCommand => new DelegateCommand(() => { _callback.ShowTable(BoundariesViewModel); });

        public List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups)
        {
            // This and the next two members forward to the current table view model, so they act
            // on whatever the last rebuild created.
            return BoundariesViewModel.ActiveBoundaries(groups);
        }

        public void RecalculationNeeded()
        {
            BoundariesViewModel.RecalculationNeeded();
        }

        public void GroupSelectionChanged()
        {
            BoundariesViewModel.GroupSelectionChanged();
        }
    }
}
