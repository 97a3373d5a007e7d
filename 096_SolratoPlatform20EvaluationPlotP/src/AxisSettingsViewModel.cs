/*
 * Coordinates the bottom, left and right axis view models of a plot against the shared PlotModel,
 * passing each report-point, column or model change on to the axes that currently apply. The right
 * axis is handled differently from the others: whether it takes part follows
 * Model.PlotRightYaxisColumn, and reading that property also copies the flag into the right axis
 * view model's Visible. Batch updates set AllowAxisUpdates to false while they run and back to
 * true afterwards. The three axis view models are assigned from outside through their public
 * setters and must be set before any method here is used, because none of the methods checks them
 * for null.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Services = Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class AxisSettingsViewModel : ExpandableSettingItemViewModelBase
    {
        private readonly IAxisSettingsChangedCallback _axisSettingsChangedCallback;

        /// <summary>
        /// Backing field for AllAxisSettingsVisible; it lives only in this view model, not in the
        /// plot model.
        /// </summary>
        private bool _allAxisSettingsVisible;

        private PlotModel Model { get; }

        public AxisViewModel BottomAxisViewModel { get; set; }

        public AxisViewModel LeftAxisViewModel { get; set; }

        public AxisViewModel RightAxisViewModel { get; set; }

        /// <summary>
        /// Channel-by-channel plots reuse the left axis view model, so both properties return the
        /// same instance.
        /// </summary>
        public AxisViewModel ChannelByChannelAxisViewModel => LeftAxisViewModel;

        public bool AllAxisSettingsVisible
        {
            get => _allAxisSettingsVisible;
            set
            {
                SetAndRaise(value, () => AllAxisSettingsVisible, ref _allAxisSettingsVisible);
                // The callback runs on every set, whether or not SetAndRaise found the value
                // changed.
                _axisSettingsChangedCallback.AllAxisSettingsVisibleChanged();
            }
        }

        public bool PlotRightYaxisColumn
        {
            get
            {
                // Reading this property keeps the right axis view model's Visible in step with the
                // model flag, so every caller that tests it, such as the update methods below,
                // also resyncs Visible.
                RightAxisViewModel.Visible = Model.PlotRightYaxisColumn;
                return Model.PlotRightYaxisColumn;
            }
            set
            {
                Services.BusyMouseCursor.Show();
                Model.PlotRightYaxisColumn = value;

                RightAxisViewModel.Visible = value;
                // Response types are recalculated only when the right axis is switched on;
                // switching it off only hides it.
                if (value)
                    UpdateAxisResponseType(RightAxisViewModel);

                // The callback fires after the model and Visible are updated, so it sees the new
                // state; a null callback is skipped here.
                _axisSettingsChangedCallback?.RightAxisChanged();

                RaisePropertyChanged(() => PlotRightYaxisColumn);
            }
        }

        public bool IsLocked => Model.GxPFeature.IsLocked;

        public bool IsLockable => Model.GxPFeature.IsLockable;
        /// <summary>
        /// False only while several axes are updated in one batch (UpdateModelForAxisSettings,
        /// ReportPointsChanged), and true otherwise.
        /// </summary>
        public bool AllowAxisUpdates { get; set; } = true;

        public AxisSettingsViewModel(PlotModel model, IAxisSettingsChangedCallback axisSettingsChangedCallback)
            : base("Axis settings")
        {
            _axisSettingsChangedCallback = axisSettingsChangedCallback;
            Model = model;
        }

        /// <summary>
        /// Differs from ReportPointAdjustmentUpdated in that each visible axis gets
        /// UpdateResponseTypes, not the variant without callback.
        /// </summary>
        public void ReportPointAdjustmentChanged()
        {
            UpdateAxisResponseTypes();
        }

        /// <summary>
        /// Refreshes visible axes through UpdateResponseTypesWithoutCallback; the right axis is
        /// included only when it is plotted.
        /// </summary>
        public void ReportPointAdjustmentUpdated()
        {
            UpdateResponseType(LeftAxisViewModel);
            UpdateResponseType(BottomAxisViewModel);

            if (PlotRightYaxisColumn)
                UpdateResponseType(RightAxisViewModel);
        }

        private static void UpdateResponseType(AxisViewModel viewModel)
        {
            // Hidden axes are skipped, so an axis that is switched off keeps its old response
            // types.
            if (!viewModel.Visible)
                return;

            viewModel.UpdateResponseTypesWithoutCallback();
        }

        private void UpdateAxisResponseTypes()
        {
            // Order is left, bottom, then right; the PlotRightYaxisColumn check resyncs the right
            // axis Visible before UpdateAxisResponseType tests it.
            UpdateAxisResponseType(LeftAxisViewModel);
            UpdateAxisResponseType(BottomAxisViewModel);
            if (PlotRightYaxisColumn)
                UpdateAxisResponseType(RightAxisViewModel);
        }

        public void ReportPointForLeftAxisChanged()
        {
            UpdateAxisResponseTypes();
        }

        private static void UpdateAxisResponseType(AxisViewModel viewModel)
        {
            if (!viewModel.Visible)
                return;

            viewModel.UpdateResponseTypes();
        }

        public void UpdateColumnChoices(PlotTableViewModel plotTableViewModel)
        {
            // All three axes get the new column choices, including a hidden right axis, so its
            // choices are already current when it is switched on.
            BottomAxisViewModel.UpdateColumnChoices(plotTableViewModel);
            LeftAxisViewModel.UpdateColumnChoices(plotTableViewModel);
            RightAxisViewModel.UpdateColumnChoices(plotTableViewModel);
        }

        public void UpdateModelForAxisSettings()
        {
            // Writes each axis view model's state into the matching axis of the model; the right
            // axis is written only when its view model is Visible.
            AllowAxisUpdates = false;

            BottomAxisViewModel.UpdateModel(Model.BottomAxis);
            LeftAxisViewModel.UpdateModel(Model.LeftAxis);

            if (RightAxisViewModel.Visible)
                RightAxisViewModel.UpdateModel(Model.RightAxis);

            AllowAxisUpdates = true;
        }

        public void UpdateAxisAfterColumnsChanged()
        {
            LeftAxisViewModel.ColumnsChanged();
            BottomAxisViewModel.ColumnsChanged();

            if (PlotRightYaxisColumn)
                RightAxisViewModel.ColumnsChanged();
        }

        /// <summary>
        /// Collects the model's current report-point source for each axis, in bottom, left, right
        /// order, and skips axes that return null; for example, a bottom source, no left source and
        /// a plotted right axis with a source give [bottom, right].
        /// </summary>
        internal List<ICurvePointSource> CurrentReportPointSources()
        {
            var axisSettingList = new List<ICurvePointSource>();

            var point = Model.BottomAxis.CurrentReportPointSource();
            if (point != null)
                axisSettingList.Add(point);

            point = Model.LeftAxis.CurrentReportPointSource();
            if (point != null)
                axisSettingList.Add(point);

            // Without a plotted right axis, the list has at most two entries.
            if (!PlotRightYaxisColumn)
                return axisSettingList;

            point = Model.RightAxis.CurrentReportPointSource();
            if (point != null)
                axisSettingList.Add(point);

            return axisSettingList;
        }


        /// <summary>
        /// Checks left, right and bottom in turn and stops at the first match; the right axis is
        /// checked whether or not it is plotted.
        /// </summary>
        internal bool AnyFormulaPointSourceInAnyAxis()
        {
            if (AnyFormulaPointSourceInAxis(LeftAxisViewModel))
                return true;
            if (AnyFormulaPointSourceInAxis(RightAxisViewModel))
                return true;
            if (AnyFormulaPointSourceInAxis(BottomAxisViewModel))
                return true;
            return false;
        }

        /// <summary>
        /// True only when the axis takes its values from a table column and the selected column is
        /// a FormulaPointSource; a null SelectedColumn gives false.
        /// </summary>
        private static bool AnyFormulaPointSourceInAxis(AxisViewModel axisSetting)
        {
            return axisSetting.AxisSource == AxisSource.TableColumn &&
                   axisSetting.SelectedColumn as FormulaPointSource != null;
        }

        /// <summary>
        /// Changes only the view model's visibility, not Model.PlotRightYaxisColumn; the next read
        /// of PlotRightYaxisColumn copies the model flag back into Visible.
        /// </summary>
        public void SetRightAxisSettingVisible(bool visible)
        {
            RightAxisViewModel.Visible = visible;
            RaisePropertyChanged(() => PlotRightYaxisColumn);
        }

        public void ReportPointsChanged()
        {
            // All three axes are notified, the right one even when hidden, with AllowAxisUpdates
            // false for the whole batch.
            AllowAxisUpdates = false;
            BottomAxisViewModel.ReportPointsChanged();
            LeftAxisViewModel.ReportPointsChanged();
            RightAxisViewModel.ReportPointsChanged();
            AllowAxisUpdates = true;
        }
    }
}
