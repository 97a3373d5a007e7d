/*
 * Wraps one row model of the adjustment table for data binding: getters read the row model, and
 * setters write only on a real change, raise notifications and then report the change to the
 * selection callback. Changing the report point refreshes the positive control list and selection
 * and then the positive fit list and selection; changing the positive control refreshes the
 * positive fit side; changing the negative control refreshes the negative fit side. While a list's
 * change notification is raised, the matching selection setter ignores incoming values, so nothing
 * pushed back during that notification reaches the model. Fit selections are exposed as strings
 * and converted to and from fit types with AdjustmentForControlFitType.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl
{
    /// <summary>
    /// Each selection setter follows the same order: compare, write to the model, notify, refresh
    /// dependent lists and selections, then call the callback.
    /// </summary>
    public class AdjustmentForControlTableRowViewModel : PropertyChangedNotifier
    {
        private readonly IAdjustedRowSelectionCallback _adjustedRowSelectionCallback;
        private readonly AdjustmentForControlTableRowModel _model;
        private readonly IGxPFeature _gxPFeature;
        /// <summary>
        /// Each flag is true only while its Raise…ListChanged method runs and is reset in a finally
        /// block, so an exception cannot leave its setter muted.
        /// </summary>
        private bool _ignoreSetSelectedPositiveControl;
        private bool _ignoreSetSelectedPositiveFit;
        private bool _ignoreSetSelectedNegativeFit;
        /// <summary>
        /// Both values are read from the feature on every access, not stored in the row.
        /// </summary>
        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public AdjustmentForControlTableRowViewModel(
            AdjustmentForControlTableRowModel model,
            IAdjustedRowSelectionCallback adjustedRowSelectionCallback,
            IGxPFeature gxPFeature)
        {
            _model = model;
            _adjustedRowSelectionCallback = adjustedRowSelectionCallback;
            _gxPFeature = gxPFeature;
        }

        /// <summary>
        /// To us in WPF-Designer.
        /// If used to create model will fail because _model is empty.
        /// </summary>
        protected AdjustmentForControlTableRowViewModel()
        {
        }

        /// <summary>
        /// Formatted with the invariant culture, so the text does not depend on the user's locale.
        /// </summary>
        public string Channel => _model.Channel.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>
        /// Unlike the other selections, a change of curve is not passed to the selection callback.
        /// </summary>
        public string SelectedCurve
        {
            get => _model.CurveSelection;
            set
            {
                if (_model.CurveSelection == value)
                {
                    return;
                }

                _model.CurveSelection = value;
                RaisePropertyChanged(() => SelectedCurve);
            }
        }

        public string FlowCell => FlowCellDisplayName.ToDisplayName(_model.FlowCell);

        public string Ligand => _model.Ligand;

        public virtual List<string> ReportPointList => _model.ReportPointList;

        /// <summary>
        /// After the model changes, the notifications go out in this order: the report point, the
        /// positive control list (with its setter muted), the positive control, the positive fit
        /// list (muted), and the positive fit. The callback runs last, once the bound values are
        /// current; the negative side is not refreshed here.
        /// </summary>
        public virtual string SelectedReportPoint
        {
            get => _model.SelectedReportPoint;
            set
            {
                if (_model.SelectedReportPoint == value)
                {
                    return;
                }

                _model.SelectedReportPoint = value;
                RaisePropertyChanged(() => SelectedReportPoint);

                // make sure GUI is up-to-date
                RaisePositiveControlListChanged();
                RaisePropertyChanged(() => SelectedPositiveControl);
                RaisePositiveFitListChanged();
                RaisePropertyChanged(() => SelectedPositiveFit);

                _adjustedRowSelectionCallback.RowSelectedReportPointChanged();
            }
        }

        /// <summary>
        /// Only the PositiveControlList notification is raised while the flag is set; the
        /// SelectedPositiveControl notification is raised afterwards by the caller, with the setter
        /// active again.
        /// </summary>
        private void RaisePositiveControlListChanged()
        {
            _ignoreSetSelectedPositiveControl = true;
            try
            {
                RaisePropertyChanged(() => PositiveControlList);
            }
            finally
            {
                _ignoreSetSelectedPositiveControl = false;
            }
        }

        public virtual List<ListItemControlType> PositiveControlList => _model.PositiveControlList;

        /// <summary>
        /// Values arriving while the positive control list is being refreshed are dropped before
        /// any comparison; the comparison uses the static object Equals, which also accepts null on
        /// either side.
        /// </summary>
        public virtual ListItemControlType SelectedPositiveControl
        {
            get => _model.SelectedPositiveControl;
            set
            {
                if (_ignoreSetSelectedPositiveControl)
                {
                    return;
                }

                if (Equals(_model.SelectedPositiveControl, value))
                {
                    return;
                }

                _model.SelectedPositiveControl = value;
                RaisePropertyChanged(() => SelectedPositiveControl);

                // make sure GUI is up-to-date
                RaisePositiveFitListChanged();
                RaisePropertyChanged(() => SelectedPositiveFit);

                // Reported after the positive fit list and fit selection have been refreshed.
                _adjustedRowSelectionCallback.RowSelectedPositiveControlChanged();
            }
        }

        private void RaisePositiveFitListChanged()
        {
            _ignoreSetSelectedPositiveFit = true;
            try
            {
                RaisePropertyChanged(() => PositiveFitList);
            }
            finally
            {
                _ignoreSetSelectedPositiveFit = false;
            }
        }

        public virtual List<string> PositiveFitList => _model.PositiveFitList;

        public virtual string SelectedPositiveFit
        {
            // The model stores a fit type, and the binding sees its string form.
            get => AdjustmentForControlFitType.AsString(_model.SelectedPositiveFit);
            set
            {
                if (_ignoreSetSelectedPositiveFit)
                {
                    return;
                }

                // The incoming string is converted first, and the comparison is made on the fit
                // types.
                var selectedFitType = AdjustmentForControlFitType.GetTypeFromString(value);
                if (_model.SelectedPositiveFit == selectedFitType)
                {
                    return;
                }

                _model.SelectedPositiveFit = selectedFitType;
                RaisePropertyChanged(() => SelectedPositiveFit);

                _adjustedRowSelectionCallback.RowSelectedPositiveFitChanged();
            }
        }

        public virtual List<ListItemControlType> NegativeControlList => _model.NegativeControlList;

        /// <summary>
        /// Unlike the positive control, this setter has no mute flag, because no list refresh in
        /// this class raises NegativeControlList.
        /// </summary>
        public virtual ListItemControlType SelectedNegativeControl
        {
            get => _model.SelectedNegativeControl;
            set
            {
                if (Equals(_model.SelectedNegativeControl, value))
                {
                    return;
                }

                _model.SelectedNegativeControl = value;
                RaisePropertyChanged(() => SelectedNegativeControl);

                // make sure GUI is up-to-date
                RaiseNegativeFitListChanged();
                RaisePropertyChanged(() => SelectedNegativeFit);

                _adjustedRowSelectionCallback.RowSelectedNegativeControlChanged();
            }
        }

        /// <summary>
        /// Mutes SelectedNegativeFit only while the NegativeFitList notification runs, in the same
        /// way as the positive fit list.
        /// </summary>
        private void RaiseNegativeFitListChanged()
        {
            _ignoreSetSelectedNegativeFit = true;
            try
            {
                RaisePropertyChanged(() => NegativeFitList);
            }
            finally
            {
                _ignoreSetSelectedNegativeFit = false;
            }
        }

        public virtual List<string> NegativeFitList => _model.NegativeFitList;

        public virtual string SelectedNegativeFit
        {
            get => AdjustmentForControlFitType.AsString(_model.SelectedNegativeFit);
            set
            {
                // Values arriving during a negative fit list refresh are dropped before
                // conversion.
                if (_ignoreSetSelectedNegativeFit)
                {
                    return;
                }

                var selectedFitType = AdjustmentForControlFitType.GetTypeFromString(value);
                if (_model.SelectedNegativeFit == selectedFitType)
                {
                    return;
                }

                _model.SelectedNegativeFit = selectedFitType;
                RaisePropertyChanged(() => SelectedNegativeFit);

                // Called only when the converted fit type has changed and the new value has been
                // stored and announced.
                _adjustedRowSelectionCallback.RowSelectedNegativeFitChanged();
            }
        }
    }
}
