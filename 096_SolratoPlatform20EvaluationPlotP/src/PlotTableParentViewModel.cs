/*
 * Drives the curve-analysis table area of a plot from the mode held in the settings model (None,
 * Pla or Ec50). For that mode it builds the matching table parent view model and points
 * SelectedCommand, SelectedBoundaryParent and SelectedCurveParent either at it or at empty
 * providers. Calls from the child tables come back through this class and are forwarded to the
 * plot-level callback. After the model's mode changes, CurveAnalysisModeChanged must be called so
 * the children are rebuilt before anything reads them. The row view model below wraps one curve
 * and reports whether a curve in any selected group matches it.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.Ec50;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public sealed class PlotTableParentViewModel : PropertyChangedNotifier, IEc50TableParentCallback, IPlaTableParentCallback, ICurveAnalysisTableParentCallback, ICurveAnalysisBoundaryCallback, IDisposable
    {
        #region fields

        private readonly CurveAnalysisSettingsModel _model;
        private readonly PlotAxisActionHandler _axisActionHandler;
        private readonly IPlotTableParentCallback _callback;
        private readonly ICurveAnalysisTableParentCallback _curveAnalysisSelectionCallback;
        private readonly IGxPFeature _gxPFeature;
        private readonly ICurveAnalysisBoundariesCallback _curveAnalysisBoundariesCallback;
        private IBoundaryLineViewModel _selectedBoundaryParent;
        private object _selectedCommand;

        #endregion

        #region construction and initialization

        public PlotTableViewModel PlotTableViewModel { get; }

        public PlaTableParentViewModel PlaTableParentViewModel { get; private set; }

        public Ec50TableParentViewModel Ec50TableParentViewModel { get; private set; }

        public EmptyCurveAnalysisCalculatedCurvesDataProvider EmptyCurveAnalysisCalculatedCurvesDataProvider { get; set; }

        public EmptyBoundaryLineViewModel EmptyBoundaryLineViewModel { get; set; }

        public RelativePotencyType RelativePotencyType
        {
            // Falls back to the enum default when the mode is None, because
            // ActiveSettingsViewModel is null then; the setter dereferences it directly, so it is
            // only usable while the mode is Pla or Ec50.
            get { return ActiveSettingsViewModel?.RelativePotencyType ?? default(RelativePotencyType); }
            set
            {
                ActiveSettingsViewModel.RelativePotencyType = value;
                RaisePropertyChanged(() => RelativePotencyType);
            }
        }

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// Convenience overload that takes the settings model, axis handler and GxP feature out of
        /// the plot model and passes them to the main constructor.
        /// </summary>
        public PlotTableParentViewModel(PlotModel plotModel,
            IPlotTableParentCallback callback,
            ICurveAnalysisTableParentCallback curveAnalysisSelectionCallback,
            PlotTableViewModel plotTableViewModel,
            ICurveAnalysisBoundariesCallback curveAnalysisBoundariesCallback)
            : this(
                plotModel.CurveAnalysisSettingsModel,
                plotModel.AxisActionHandler,
                plotTableViewModel,
                callback,
                curveAnalysisSelectionCallback,
                plotModel.GxPFeature,
                curveAnalysisBoundariesCallback)
        {
        }

        public PlotTableParentViewModel(CurveAnalysisSettingsModel model,
            PlotAxisActionHandler axisActionHandler,
            PlotTableViewModel plotTableViewModel,
            IPlotTableParentCallback callback,
            ICurveAnalysisTableParentCallback curveAnalysisSelectionCallback,
            IGxPFeature gxPFeature,
            ICurveAnalysisBoundariesCallback curveAnalysisBoundariesCallback)
        {
            _model = model;
            _axisActionHandler = axisActionHandler;
            _callback = callback;
            _curveAnalysisSelectionCallback = curveAnalysisSelectionCallback;
            _gxPFeature = gxPFeature;
            // The boundaries callback has to be assigned before ApplyCurveAnalysisMode runs,
            // because setting SelectedBoundaryParent calls it.
            _curveAnalysisBoundariesCallback = curveAnalysisBoundariesCallback;

            PlotTableViewModel = plotTableViewModel;
            CreateTableParentViewModels();
            // Both empty objects must exist before ApplyCurveAnalysisMode, which assigns them in
            // the None and Ec50 cases.
            EmptyCurveAnalysisCalculatedCurvesDataProvider = new EmptyCurveAnalysisCalculatedCurvesDataProvider();
            EmptyBoundaryLineViewModel = new EmptyBoundaryLineViewModel();
            ApplyCurveAnalysisMode();
        }

        #endregion

        #region curve analysis

        public CurveAnalysisMode SelectedCurveAnalysisMode => _model.CurveAnalysisMode;

        /// <summary>
        /// Returns the settings table of the child built for the current mode, or null for None; it
        /// relies on CreateTableParentViewModels having run for that same mode, otherwise the child
        /// it reads may be null.
        /// </summary>
        public CurveAnalysisTableBaseViewModel ActiveSettingsViewModel
        {
            get
            {
                switch (SelectedCurveAnalysisMode)
                {
                    case CurveAnalysisMode.None:
                        return null;
                    case CurveAnalysisMode.Pla:
                        return PlaTableParentViewModel.PlaSettingsTableViewModel;
                    case CurveAnalysisMode.Ec50:
                        return Ec50TableParentViewModel.Ec50SettingsTableViewModel;
                    default:
                        throw new InvalidOperationException("Invalid curve analysis mode.");
                }
            }
        }

        /// <summary>
        /// Rebuilds the children for the new mode and then re-raises RelativePotencyType, since
        /// that value is read from a different settings table now.
        /// </summary>
        public void CurveAnalysisModeChanged()
        {
            ApplyCurveAnalysisMode();
            RaisePropertyChanged(() => RelativePotencyType);
        }

        /// <summary>
        /// In None mode the plain plot table becomes the selected command; Ec50 has no boundary
        /// lines of its own, so it gets the empty boundary view model while still supplying curves.
        /// </summary>
        private void ApplyCurveAnalysisMode()
        {
            CreateTableParentViewModels();

            switch (_model.CurveAnalysisMode)
            {
                case CurveAnalysisMode.None:
                    SelectedCommand = PlotTableViewModel;
                    SelectedBoundaryParent = EmptyBoundaryLineViewModel;
                    SelectedCurveParent = EmptyCurveAnalysisCalculatedCurvesDataProvider;
                    break;
                case CurveAnalysisMode.Pla:
                    SelectedCommand = PlaTableParentViewModel;
                    SelectedBoundaryParent = PlaTableParentViewModel;
                    SelectedCurveParent = PlaTableParentViewModel;
                    break;
                case CurveAnalysisMode.Ec50:
                    SelectedCommand = Ec50TableParentViewModel;
                    SelectedBoundaryParent = EmptyBoundaryLineViewModel;
                    SelectedCurveParent = Ec50TableParentViewModel;
                    break;
                default:
                    throw new InvalidOperationException("Invalid curve analysis mode.");
            }

            RaisePropertyChanged(() => SelectedCurveAnalysisMode);
        }

        /// <summary>
        /// Keeps at most one child table parent alive: the old one is disposed, a new settings
        /// facade is built from the current curve analysis model, and the child not matching the
        /// mode is set to null.
        /// </summary>
        private void CreateTableParentViewModels()
        {
            DisposeTableParentViewModels();

            CurveAnalysisSettingsTableModelFacade settingsFacade = PlotModelFactory.CreateCurveAnalysisSettingsTableModelFacade(_model.CurveAnalysisModel, _axisActionHandler, _gxPFeature);

            switch (SelectedCurveAnalysisMode)
            {
                case CurveAnalysisMode.Pla:
                    // This instance is passed twice, as the table-parent callback and as the
                    // boundary callback of the Pla child.
                    PlaTableParentViewModel = new PlaTableParentViewModel(settingsFacade, PlotTableViewModel, this, this, _gxPFeature);
                    Ec50TableParentViewModel = null;
                    break;
                case CurveAnalysisMode.Ec50:
                    PlaTableParentViewModel = null;
                    Ec50TableParentViewModel = new Ec50TableParentViewModel(settingsFacade, PlotTableViewModel, this, this);
                    break;
                case CurveAnalysisMode.None:
                    PlaTableParentViewModel = null;
                    Ec50TableParentViewModel = null;
                    break;
                default:
                    PlaTableParentViewModel = null;
                    Ec50TableParentViewModel = null;
                    break;
            }
        }

        private void DisposeTableParentViewModels()
        {
            // Only the Pla child receives Dispose here; the Ec50 child is released by being set to
            // null.
            PlaTableParentViewModel?.Dispose();
        }

        #endregion

        #region curve analysis boundaries

        /// <summary>
        /// The setter has no equality check and raises no PropertyChanged, so every assignment,
        /// even of the same object, triggers a boundary update through the callback.
        /// </summary>
        public IBoundaryLineViewModel SelectedBoundaryParent
        {
            get { return _selectedBoundaryParent; }
            private set
            {
                _selectedBoundaryParent = value;
                _curveAnalysisBoundariesCallback.UpdateAfterBoundaryConnectionChanged();
            }
        }

        #endregion

        #region curve analysis curves

        /// <summary>
        /// Assigned only in ApplyCurveAnalysisMode and raises no change notification of its own.
        /// </summary>
        public ICurveAnalysisCalculatedCurvesDataProvider SelectedCurveParent { get; private set; }

        #endregion

        #region Commands

        /// <summary>
        /// Holds the plot table, the Pla child or the Ec50 child; == on object compares references,
        /// so reassigning the same instance raises no notification.
        /// </summary>
        public object SelectedCommand
        {
            get { return _selectedCommand; }
            set
            {
                if (_selectedCommand == value)
                {
                    return;
                }
                _selectedCommand = value;
                RaisePropertyChanged(() => SelectedCommand);
            }
        }

        #endregion

        #region Callback Handling

        public void CurveAnalysisBoundariesUpdatedFromChart()
        {
            _callback.CurveAnalysisBoundariesUpdatedFromChart();
        }

        public void CurveAnalysisBoundariesUpdatedFromTable()
        {
            _callback.CurveAnalysisBoundariesUpdatedFromTable();
        }

        /// <summary>
        /// The sender is not used; the plot-level callback is told only that the group selection
        /// changed.
        /// </summary>
        public void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable(CurveAnalysisTableBaseViewModel sender)
        {
            _callback.UpdateAfterGroupSelectionChangedFromCurveAnalysisTable();
        }

        public void UpdateAfterNormalizationChanged()
        {
            _callback.UpdateAfterNormalizationChanged();
        }

        public void UpdateAfterRelativePotencyChanged()
        {
            _callback.UpdateAfterRelativePotencyChanged();
        }

        #endregion

        /// <summary>
        /// Refreshes only the child of the current mode; in None mode nothing happens.
        /// </summary>
        public void UpdateTables()
        {
            if (_model.CurveAnalysisMode == CurveAnalysisMode.Pla)
            {
                PlaTableParentViewModel.Update();
            }

            if (_model.CurveAnalysisMode == CurveAnalysisMode.Ec50)
            {
                Ec50TableParentViewModel.Update();
            }
        }

        /// <summary>
        /// Same mode dispatch as UpdateTables, but calls ModelUpdated on the child instead of
        /// Update.
        /// </summary>
        public void UpdateAfterMarkerChanged()
        {
            if (_model.CurveAnalysisMode == CurveAnalysisMode.Pla)
            {
                PlaTableParentViewModel.ModelUpdated();
            }

            if (_model.CurveAnalysisMode == CurveAnalysisMode.Ec50)
            {
                Ec50TableParentViewModel.ModelUpdated();
            }
        }


        /// <summary>
        /// The plot table rows are notified first, then the child table of the current mode is
        /// refreshed.
        /// </summary>
        public void GroupSelectionChanged()
        {
            PlotTableViewModel?.GroupSelectionChanged();
            UpdateTables();
        }

        /// <summary>
        /// Goes to the separate selection callback, not to the plot-level callback used by the
        /// other forwarders.
        /// </summary>
        public void SelectedTableChanged()
        {
            _curveAnalysisSelectionCallback.SelectedTableChanged();
        }

        public void Dispose()
        {
            DisposeTableParentViewModels();
        }
    }

    /// <summary>
    /// One table row per curve; rows compare equal by curve and expose whether their curve also
    /// appears in a selected group.
    /// </summary>
    public class PlotTableRowViewModel : PropertyChangedNotifier, IColumnCalculatorRow
    {
        #region fields

        private readonly GroupingModel _groupingModel;
        private readonly int _hashCode;

        #endregion

        public ICurveModel Curve { get; }

        public PlotTableRowViewModel(ICurveModel curveModel, GroupingModel groupingModel)
        {
            _groupingModel = groupingModel;
            Curve = curveModel;
            // The hash is taken once from the curve at construction, 0 for a null curve, which
            // keeps equal curves on equal hashes as Equals requires.
            _hashCode = curveModel?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Recomputed on every read by walking all selected groups and their curves.
        /// </summary>
        public bool IsSecondarySelected => _groupingModel.CurveGroups
            .Where(g => g.IsSelected)
            .SelectMany(g => g.Curves)
            .Any(IsRepresentedByRowCurve);

        /// <summary>
        /// Matches on substring, not equality: a row key "K" matches a group curve key "K-2"; flow
        /// cell and sensorgram type must also be equal.
        /// </summary>
        private bool IsRepresentedByRowCurve(ICurveModel c)
        {
            return c.CurveKey.AsString().Contains(Curve.CurveKey.AsString()) &&
                   c.CurveOrigin.FlowCell == Curve.CurveOrigin.FlowCell &&
                   c.CurveOrigin.SensorgramType == Curve.CurveOrigin.SensorgramType;
        }

        /// <summary>
        /// Only raises the notification; bindings then read the recomputed IsSecondarySelected.
        /// </summary>
        public void GroupSelectionChanged()
        {
            RaisePropertyChanged(() => IsSecondarySelected);
        }

        public override bool Equals(object obj)
        {
            PlotTableRowViewModel otherRow = obj as PlotTableRowViewModel;
            // The static object.Equals also treats two null curves as equal, so two rows built
            // without curves compare equal.
            return otherRow != null && Equals(Curve, otherRow.Curve);
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
