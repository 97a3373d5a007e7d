/*
 * Keeps a table of control-adjustment rows in sync with a header row of "apply to all" selections.
 * The table view model builds a header selection view model, a row view model per model row, and a
 * binder that links them. It passes itself as the callback to all of them. Row edits arrive
 * through the Row*Changed methods and recompute the header value for that column. Header edits
 * arrive through the Table*Changed methods and are pushed down to every row that offers the chosen
 * value. The binder disables the handler for a column while it is running, so the writes it makes
 * back into rows and header cannot start the same handler again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl
{
    /// <summary>
    /// Receives change notifications from both the rows and the header, and forwards each one to
    /// the binder. The header selection and the binder both work on the same underlying table
    /// model.
    /// </summary>
    public class AdjustmentForControlTableViewModel : ValidatingViewModel, IAdjustedRowSelectionCallback, IAdjustedTableSelectionCallback
    {
        private readonly global::Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.AdjustmentForControlTableModel _model;
        /// <summary>
        /// Set only by InitializeRowBinder; it is the single place where row and header
        /// synchronisation happens.
        /// </summary>
        private AdjustmentForControlTableBinder _rowBinder;
        private readonly IGxPFeature _gxPFeature;

        public AdjustmentForControlTableSelectionViewModel Selection { get; private set; }
        public bool IsLocked => _gxPFeature.IsLocked;

        /// <summary>
        /// Exposes the same list instance the binder holds, so the binder and callers see the same
        /// rows.
        /// </summary>
        public List<AdjustmentForControlTableRowViewModel> Items => _items; 
        private readonly List<AdjustmentForControlTableRowViewModel> _items = new List<AdjustmentForControlTableRowViewModel>();

        /// <summary>
        /// Order matters: the binder's constructor takes both Selection and _items, so the header
        /// view model and the row view models must exist before InitializeRowBinder runs.
        /// </summary>
        public AdjustmentForControlTableViewModel(global::Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.AdjustmentForControlTableModel model, IGxPFeature gxPFeature)
        {
            _model = model;
            _gxPFeature = gxPFeature;

            InitializeTableSelectionViewModel();
            InitializeTableRowViewModels(model);
            InitializeRowBinder();
        }

        private void InitializeTableSelectionViewModel()
        {
            var model = new AdjustmentForControlTableSelectionModel(_model);
            Selection = new AdjustmentForControlTableSelectionViewModel(model, this, _gxPFeature);
        }

        private void InitializeTableRowViewModels(global::Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl.AdjustmentForControlTableModel model)
        {
            foreach (var rowModel in model.Items)
            {
                var viewModel = new AdjustmentForControlTableRowViewModel(rowModel, this, _gxPFeature);
                _items.Add(viewModel);
            }
        }

        private void InitializeRowBinder()
        {
            _rowBinder = new AdjustmentForControlTableBinder(_items, Selection);
        }

        /// <summary>
        /// Backed directly by the model's SelectedRowIndex; the equality check avoids a change
        /// notification when the same index is assigned again.
        /// </summary>
        public int SelectedRow
        {
            get { return _model.SelectedRowIndex; }
            set
            {
                if (_model.SelectedRowIndex != value)
                {
                    _model.SelectedRowIndex = value;
                    RaisePropertyChanged(() => SelectedRow);
                }
            }
        }

        /// <summary>
        /// Each row-side handler first lets the binder recompute the header value. It then raises
        /// SelectedRow so bound views re-read the selected row index after the edit, even though
        /// the index itself is not changed here.
        /// </summary>
        public void RowSelectedReportPointChanged()
        {
            _rowBinder.RowSelectedReportPointChanged();
            RaisePropertyChanged(() => SelectedRow);
        }

        public void RowSelectedPositiveControlChanged()
        {
            _rowBinder.RowSelectedPositiveControlChanged();
            RaisePropertyChanged(() => SelectedRow);
        }

        public void RowSelectedPositiveFitChanged()
        {
            _rowBinder.RowSelectedPositiveFitChanged();
            RaisePropertyChanged(() => SelectedRow);
        }

        public void RowSelectedNegativeControlChanged()
        {
            _rowBinder.RowSelectedNegativeControlChanged();
            RaisePropertyChanged(() => SelectedRow);
        }

        public void RowSelectedNegativeFitChanged()
        {
            _rowBinder.RowSelectedNegativeFitChanged();
            RaisePropertyChanged(() => SelectedRow);
        }

        /// <summary>
        /// Header-side changes only go to the binder; SelectedRow is not raised for them.
        /// </summary>
        public void TableSelectedReportPointChanged()
        {
            _rowBinder.TableSelectedReportPointChanged();
        }

        public void TableSelectedPositiveControlChanged()
        {
            _rowBinder.TableSelectedPositiveControlChanged();
        }

        public void TableSelectedPositiveFitChanged()
        {
            _rowBinder.TableSelectedPositiveFitChanged();
        }

        public void TableSelectedNegativeControlChanged()
        {
            _rowBinder.TableSelectedNegativeControlChanged();
        }

        public void TableSelectedNegativeFitChanged()
        {
            _rowBinder.TableSelectedNegativeFitChanged();
        }
    }

    /// <summary>
    /// Header row of the table. Each Selected* value is either the single value shared by all rows,
    /// or null when rows differ. Each setter tells the table through the callback, which lets the
    /// binder copy the new value into the rows.
    /// </summary>
    public class AdjustmentForControlTableSelectionViewModel : PropertyChangedNotifier
    {
        private readonly AdjustmentForControlTableSelectionModel _model;
        private readonly IAdjustedTableSelectionCallback _adjustedTableSelectionCallback;
        private readonly IGxPFeature _gxPFeature;

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public AdjustmentForControlTableSelectionViewModel(AdjustmentForControlTableSelectionModel model, IAdjustedTableSelectionCallback adjustedTableSelectionCallback, IGxPFeature gxPFeature)
        {
            // Only the model is checked for null; the callback and feature are stored as given.
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
            _adjustedTableSelectionCallback = adjustedTableSelectionCallback;
            _gxPFeature = gxPFeature;
        }

        /// <summary>
        /// Leaves every field unset, so a derived class created through it must override any
        /// virtual member it uses, because the base implementations read _model.
        /// </summary>
        protected AdjustmentForControlTableSelectionViewModel()
        {
        }

        public virtual IEnumerable<string> ReportPointList
        {
            get { return _model.ReportPointList; }
        }

        public virtual string SelectedReportPoint
        {
            get
            {
                return _model.SelectedReportPoint;
            }
            set
            {
                // Returning on an unchanged value stops the callback and notification from firing
                // when the binder writes back the same summary value.
                if (_model.SelectedReportPoint == value) { return; }
                _model.SelectedReportPoint = value;
                // The callback runs before the property notification. The binder may therefore
                // change this property again, for example back to null when some rows cannot take
                // the value, before the UI is told to re-read it.
                _adjustedTableSelectionCallback.TableSelectedReportPointChanged();
                RaisePropertyChanged(() => SelectedReportPoint);
            }
        }
        
        /// <summary>
        /// Rebuilds the positive control choices in the model and then notifies the view. The
        /// binder calls this after a report point change, before it recomputes the positive control
        /// summary.
        /// </summary>
        public void UpdatePositiveControlList()
        {
            _model.InitializePositiveControlList();
            RaisePropertyChanged(() => PositiveControlList);
        }

        public virtual IEnumerable<ListItemControlType> PositiveControlList
        {
            get { return _model.PositiveControlList; }
        }

        public virtual ListItemControlType SelectedPositiveControl
        {
            get
            {
                return _model.SelectedPositiveControl;
            }
            set
            {
                if (_model.SelectedPositiveControl == value) { return; }
                _model.SelectedPositiveControl = value;
                _adjustedTableSelectionCallback.TableSelectedPositiveControlChanged();
                RaisePropertyChanged(() => SelectedPositiveControl);
            }
        }

        public virtual IEnumerable<string> PositiveFitList
        {
            get { return _model.PositiveFitList; }
        }

        /// <summary>
        /// The model stores fits as a nullable FitType, and the view works with strings; a missing
        /// fit is shown as null.
        /// </summary>
        public virtual string SelectedPositiveFit
        {
            get
            {
                if (!_model.SelectedPositiveFit.HasValue)
                {
                    return null;
                }
                return AdjustmentForControlFitType.AsString(_model.SelectedPositiveFit.Value);
            }
            set
            {
               // Null maps to "no fit", and any other string is converted through
               // AdjustmentForControlFitType. The comparison then uses the typed value, so equal
               // fits written as strings do not trigger a change.
               var fitType = value == null ? (FitType?)null : AdjustmentForControlFitType.GetTypeFromString(value);
                var curOption = _model.SelectedPositiveFit;
                if (curOption == fitType) { return; }
                _model.SelectedPositiveFit = fitType;
                _adjustedTableSelectionCallback.TableSelectedPositiveFitChanged();
                RaisePropertyChanged(() => SelectedPositiveFit);
            }
        }

        public virtual IEnumerable<ListItemControlType> NegativeControlList
        {
            get { return _model.NegativeControlList; }
        }

        public virtual ListItemControlType SelectedNegativeControl
        {
            get
            {
                return _model.SelectedNegativeControl;
            }
            set
            {
                if (_model.SelectedNegativeControl == value) { return; }
                _model.SelectedNegativeControl = value;
                _adjustedTableSelectionCallback.TableSelectedNegativeControlChanged();
                RaisePropertyChanged(() => SelectedNegativeControl);
            }
        }

        public virtual IEnumerable<string> NegativeFitList
        {
            get { return _model.NegativeFitList; }
        }

        public virtual string SelectedNegativeFit
        {
            get
            {
                if (!_model.SelectedNegativeFit.HasValue)
                {
                    return null;
                }
                return AdjustmentForControlFitType.AsString(_model.SelectedNegativeFit.Value);
            }
            set
            {
                var fitType = value == null ? (FitType?)null : AdjustmentForControlFitType.GetTypeFromString(value);
                var curOption = _model.SelectedNegativeFit;
                if (curOption == fitType) { return; }
                _model.SelectedNegativeFit = fitType;
                _adjustedTableSelectionCallback.TableSelectedNegativeFitChanged();
                RaisePropertyChanged(() => SelectedNegativeFit);
            }
        }
    }

    /// <summary>
    /// Holds the synchronisation rules between the row view models and the header selection view
    /// model. One direction recomputes header summaries from the rows. The other copies a header
    /// choice into the rows, then recomputes the header summaries.
    /// </summary>
    public class AdjustmentForControlTableBinder
    {
        private readonly IReadOnlyCollection<AdjustmentForControlTableRowViewModel> _rowViewModels;
        private readonly AdjustmentForControlTableSelectionViewModel _selectionViewModel;
        /// <summary>
        /// Contains the column types whose handler may currently run; a type is absent while its
        /// handler is in progress.
        /// </summary>
        private readonly HashSet<ListenerType> _enableListeners;

        public AdjustmentForControlTableBinder(IReadOnlyCollection<AdjustmentForControlTableRowViewModel> rowViewModels, AdjustmentForControlTableSelectionViewModel selectionViewModel)
        {
            _rowViewModels = rowViewModels;
            _selectionViewModel = selectionViewModel;

            // All five columns start enabled.
            _enableListeners = new HashSet<ListenerType>
            {
                ListenerType.ReportPoint,
                ListenerType.PositiveControl,
                ListenerType.PositiveFit,
                ListenerType.NegativeControl,
                ListenerType.NegativeFit,
            };
        }

        /// <summary>
        /// Row-side entry points each run a recompute under the guard for their own column, so a
        /// recompute triggered while that column is already being handled does nothing.
        /// </summary>
        public void RowSelectedReportPointChanged()
        {
            AdjustmentForControlTableRowViewModel_SelectedReportPoint();
        }

        public void RowSelectedPositiveControlChanged()
        {
            AdjustmentForControlTableRowViewModel_SelectedPositiveControl();
        }

        public void RowSelectedPositiveFitChanged()
        {
            AdjustmentForControlTableRowViewModel_SelectedPositiveFit();
        }

        public void RowSelectedNegativeControlChanged()
        {
            AdjustmentForControlTableRowViewModel_SelectedNegativeControl();
        }

        public void RowSelectedNegativeFitChanged()
        {
            AdjustmentForControlTableRowViewModel_SelectedNegativeFit();
        }
        
        private void AdjustmentForControlTableRowViewModel_SelectedReportPoint()
        {
            InvokeWithListenersTurnedOff(ListenerType.ReportPoint, UpdateSelectedReportPointAndPositiveControl);
        }

        private void AdjustmentForControlTableRowViewModel_SelectedPositiveControl()
        {
            InvokeWithListenersTurnedOff(ListenerType.PositiveControl, UpdateSelectedPositiveControlAndFit);
        }

        private void AdjustmentForControlTableRowViewModel_SelectedPositiveFit()
        {
            InvokeWithListenersTurnedOff(ListenerType.PositiveFit, UpdateSelectedPositiveFit);
        }

        private void AdjustmentForControlTableRowViewModel_SelectedNegativeControl()
        {
            InvokeWithListenersTurnedOff(ListenerType.NegativeControl, UpdateSelectedNegativeControlAndFit);
        }

        private void AdjustmentForControlTableRowViewModel_SelectedNegativeFit()
        {
            InvokeWithListenersTurnedOff(ListenerType.NegativeFit, UpdateSelectedNegativeFit);
        }

        /// <summary>
        /// A report point change affects the positive side. The positive control list is rebuilt,
        /// then the positive control and positive fit summaries are recomputed. The negative side
        /// is not touched here.
        /// </summary>
        private void UpdateSelectedReportPointAndPositiveControl()
        {
            UpdateSelectedReportPoint();
            UpdatePositiveControlList();
            UpdateSelectedPositiveControl();
            UpdateSelectedPositiveFit();
        }

        private void UpdateSelectedReportPoint()
        {
            // Collects the distinct values over all rows. One distinct value becomes the header
            // value; anything else becomes null. For example, rows with "A", "A", "B" give two
            // variants, so the header shows null; no rows give zero variants and also null.
            var variants = _rowViewModels.Select(vm => vm.SelectedReportPoint).Distinct().ToList();
            var newSelection = variants.Count == 1 ? variants[0] : null;
            // Only the report point guard is off here. Assigning a different summary to another
            // column's header property can therefore start that column's table handler through the
            // callback.
            _selectionViewModel.SelectedReportPoint = newSelection;
        }

        private void UpdateSelectedPositiveControlAndFit()
        {
            UpdateSelectedPositiveControl();
            UpdateSelectedPositiveFit();
        }
        
        /// <summary>
        /// Same single-value rule as for report points, applied to the positive control column.
        /// </summary>
        private void UpdateSelectedPositiveControl()
        {
            var variants = _rowViewModels.Select(vm => vm.SelectedPositiveControl).Distinct().ToList();
            var newSelection = variants.Count == 1 ? variants[0] : null;
            _selectionViewModel.SelectedPositiveControl = newSelection;
        }

        private void UpdateSelectedPositiveFit()
        {
            var variants = _rowViewModels.Select(vm => vm.SelectedPositiveFit).Distinct().ToList();
            var newSelection = variants.Count == 1 ? variants[0] : null;
            _selectionViewModel.SelectedPositiveFit = newSelection;
        }

        /// <summary>
        /// Counterpart of the positive path for negative control and fit, without any list rebuild.
        /// </summary>
        private void UpdateSelectedNegativeControlAndFit()
        {
            UpdateSelectedNegativeControl();
            UpdateSelectedNegativeFit();
        }

        private void UpdatePositiveControlList()
        {
            _selectionViewModel.UpdatePositiveControlList();
        }

        private void UpdateSelectedNegativeControl()
        {
            var variants = _rowViewModels.Select(vm => vm.SelectedNegativeControl).Distinct().ToList();
            var newSelection = variants.Count == 1 ? variants[0] : null;
            _selectionViewModel.SelectedNegativeControl = newSelection;
        }

        private void UpdateSelectedNegativeFit()
        {
            var variants = _rowViewModels.Select(vm => vm.SelectedNegativeFit).Distinct().ToList();
            var newSelection = variants.Count == 1 ? variants[0] : null;
            _selectionViewModel.SelectedNegativeFit = newSelection;
        }

        public void TableSelectedReportPointChanged()
        {
            AdjustmentForControlTableSelectionViewModel_SelectedReportPoint();

        }

        /// <summary>
        /// Copies the header report point into the rows, then recomputes the header summaries from
        /// what the rows actually hold.
        /// </summary>
        private void AdjustmentForControlTableSelectionViewModel_SelectedReportPoint()
        {
            // Read before the guarded block, so the value pushed to every row is the one the user
            // chose, even if the recompute later changes the header.
            var selectedReportPoint = _selectionViewModel.SelectedReportPoint;
            InvokeWithListenersTurnedOff(ListenerType.ReportPoint, () =>
            {
                foreach (var rowViewModel in _rowViewModels)
                {
                    // A row keeps its old value when the chosen report point is not among its
                    // choices. For example, choosing "RP2" when one row only offers "RP1" leaves
                    // that row on "RP1", so the recompute then resets the header to null.
                    if (rowViewModel.ReportPointList.Contains(selectedReportPoint))
                    {
                        rowViewModel.SelectedReportPoint = selectedReportPoint;
                    }
                }
                // Any row callbacks raised by the assignments above return at once under the
                // report point guard, so the summaries are recomputed once here after all rows are
                // updated.
                UpdateSelectedReportPointAndPositiveControl();
            });
        }

        public void TableSelectedPositiveControlChanged()
        {
            AdjustmentForControlTableSelectionViewModel_SelectedPositiveControl();

        }

        private void AdjustmentForControlTableSelectionViewModel_SelectedPositiveControl()
        {
            var selectedPositiveControl = _selectionViewModel.SelectedPositiveControl;
            InvokeWithListenersTurnedOff(ListenerType.PositiveControl, () =>
            {
                foreach (var rowViewModel in _rowViewModels)
                {
                    if (rowViewModel.PositiveControlList.Contains(selectedPositiveControl))
                    {
                        rowViewModel.SelectedPositiveControl = selectedPositiveControl;
                    }
                }
                // Both summaries are recomputed because a control change can change the positive
                // fit held by the rows.
                UpdateSelectedPositiveControlAndFit();
            });
        }

        public void TableSelectedPositiveFitChanged()
        {
            AdjustmentForControlTableSelectionViewModel_SelectedPositiveFit();

        }

        private void AdjustmentForControlTableSelectionViewModel_SelectedPositiveFit()
        {
            var selectedPositiveFit = _selectionViewModel.SelectedPositiveFit;
            InvokeWithListenersTurnedOff(ListenerType.PositiveFit, () =>
            {
                foreach (var rowViewModel in _rowViewModels)
                {
                    if (rowViewModel.PositiveFitList.Contains(selectedPositiveFit))
                    {
                        rowViewModel.SelectedPositiveFit = selectedPositiveFit;
                    }
                }
                // A fit change affects only its own column, so only the fit summary is recomputed.
                UpdateSelectedPositiveFit();
            });
        }

        public void TableSelectedNegativeControlChanged()
        {
            AdjustmentForControlTableSelectionViewModel_SelectedNegativeControl();

        }

        private void AdjustmentForControlTableSelectionViewModel_SelectedNegativeControl()
        {
            var selectedNegativeControl = _selectionViewModel.SelectedNegativeControl;
            InvokeWithListenersTurnedOff(ListenerType.NegativeControl, () =>
            {
                foreach (var rowViewModel in _rowViewModels)
                {
                    if (rowViewModel.NegativeControlList.Contains(selectedNegativeControl))
                    {
                        rowViewModel.SelectedNegativeControl = selectedNegativeControl;
                    }
                }
                // A negative control change can change the rows' negative fit, so both negative
                // summaries are recomputed.
                UpdateSelectedNegativeControlAndFit();
            });
        }

        public void TableSelectedNegativeFitChanged()
        {
            AdjustmentForControlTableSelectionViewModel_SelectedNegativeFit();
        }

        private void AdjustmentForControlTableSelectionViewModel_SelectedNegativeFit()
        {
            var selectedNegativeFit = _selectionViewModel.SelectedNegativeFit;
            InvokeWithListenersTurnedOff(ListenerType.NegativeFit, () =>
            {
                foreach (var rowViewModel in _rowViewModels)
                {
                    if (rowViewModel.NegativeFitList.Contains(selectedNegativeFit))
                    {
                        rowViewModel.SelectedNegativeFit = selectedNegativeFit;
                    }
                }
                UpdateSelectedNegativeFit();
            });
        }

        /// <summary>
        /// A simple per-column reentrancy guard. If the column's handler is already running, the
        /// call is dropped rather than queued; otherwise the column is disabled for the duration of
        /// the action.
        /// </summary>
        private void InvokeWithListenersTurnedOff(ListenerType listenerType, Action action)
        {
            if (!_enableListeners.Contains(listenerType)) { return; }
            _enableListeners.Remove(listenerType);
            try
            {
                action();
            }
            finally
            {
                // Re-enables the column in finally, so an exception from the action does not leave
                // that column permanently ignored.
                _enableListeners.Add(listenerType);
            }
        }

        /// <summary>
        /// One value for each synchronised column; each value names a separate guard entry in
        /// _enableListeners.
        /// </summary>
        private enum ListenerType
        {
            ReportPoint,
            PositiveControl,
            PositiveFit,
            NegativeControl,
            NegativeFit
        }
    }
}
