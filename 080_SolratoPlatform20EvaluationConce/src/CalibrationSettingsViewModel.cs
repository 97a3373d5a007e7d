/*
 * Backs the calibration settings panel with properties that read from and write to the shared
 * ConcentrationModel. Each change is pushed into the model, announced through property-changed,
 * then reported through the callback so the owner can refresh. A flag makes the
 * SelectedReportPoint setter ignore writes that arrive while the ReportPoints list is being
 * re-announced.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class CalibrationSettingsViewModel : ExpandableSettingItemViewModelBase
    {
        private readonly ConcentrationModel _model;
        private readonly ICalibrationSettingsViewModelCallback _callback;
        private bool _ignoreSetSelectedReportPoint;

        /// <summary>
        /// Each read builds a new list of choices from the model's current report points.
        /// </summary>
        public List<ReportPointChoice> ReportPoints { get { return _model.CalibrationCurveReportPoints().Select(rpKey => new ReportPointChoice(rpKey)).ToList(); } }

        public ReportPointDataModelKey SelectedReportPoint
        {
            get { return _model.SelectedReportPoint; }
            set
            {
                // Writes are dropped while RaiseReportPointsPropertyChanged is running.
                if (_ignoreSetSelectedReportPoint)
                    return;

                // Unlike the other setters there is no equality check, so assigning the same key
                // still updates the model and fires the callback.
                BusyMouseCursor.Show();
                _model.UpdateSelectedReportPoint(value);
                RaisePropertyChanged(() => SelectedReportPoint);
                // This callback runs after the change notification, whereas the other setters call
                // UpdateGroups instead.
                _callback.SelectedReportPointChanged();
            }
        }

        public MeasuredValueType MeasuredValueType
        {
            get { return _model.MeasuredValueType; }
            set
            {
                // The busy cursor is shown even when the value is unchanged and the setter returns
                // early. Calculation type and expression type below follow the same order.
                BusyMouseCursor.Show();
                if (Equals(value, _model.MeasuredValueType))
                    return;

                _model.UpdateMeasuredValueType(value);
                RaisePropertyChanged(() => MeasuredValueType);
                _callback.UpdateGroups();
            }
        }

        public CalibrationCurveType CalibrationCurveType
        {
            get { return _model.CalibrationCurveType; }
            set
            {
                BusyMouseCursor.Show();
                if (Equals(value, _model.CalibrationCurveType))
                    return;

                _model.UpdateCalibrationCurveType(value);
                RaisePropertyChanged(() => CalibrationCurveType);
                _callback.UpdateGroups();
            }
        }

        /// <summary>
        /// Lock state is read live from the model's GxP feature and raises no change notification
        /// of its own.
        /// </summary>
        public bool IsLocked {get { return _model.GxPFeature.IsLocked; }}
        public bool IsLockable {get { return _model.GxPFeature.IsLockable; }}
        public bool IsCalibrationTrendsAvailable { get { return _callback.IsCalibrationTrendsAvailable; } }

        public CalibrationExpressionType CalibrationExpressionType
        {
            get { return _model.CalibrationExpressionType; }
            set
            {
                BusyMouseCursor.Show();
                if (Equals(value, _model.CalibrationExpressionType))
                    return;

                _model.UpdateCalibrationExpressionType(value);
                RaisePropertyChanged(() => CalibrationExpressionType);
                _callback.UpdateGroups();
            }
        }

        public CalibrationSettingsViewModel(ConcentrationModel model, ICalibrationSettingsViewModelCallback callback)
            : base("Calibration settings")
        {
            _model = model;
            _callback = callback;
        }

        /// <summary>
        /// Re-announces both properties, since their values depend on state held outside this
        /// class.
        /// </summary>
        public void GroupingModeChanged()
        {
            RaisePropertyChanged(() => CalibrationCurveType);
            RaisePropertyChanged(() => IsCalibrationTrendsAvailable);
        }

        /// <summary>
        /// The list is announced before the selection, so the selected key is re-read once the new
        /// choices exist.
        /// </summary>
        public void UpdateMajor()
        {
            RaiseReportPointsPropertyChanged();
            RaisePropertyChanged(() => SelectedReportPoint);
        }

        private void RaiseReportPointsPropertyChanged()
        {
            // Clearing the flag in finally matters: if a handler throws, a flag left set would
            // silently ignore every later selection.
            _ignoreSetSelectedReportPoint = true;
            try
            {
                RaisePropertyChanged(() => ReportPoints);
            }
            finally
            {
                _ignoreSetSelectedReportPoint = false;
            }
        }
    }
}
