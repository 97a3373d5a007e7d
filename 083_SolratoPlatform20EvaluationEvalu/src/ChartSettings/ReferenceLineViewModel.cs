/*
 * Backs a movable reference line on a sensorgram chart for binding. The shown flag, the X position
 * and the selected curve index live in the shared ChartSettingsModel; the point and its formatted
 * X and Y readouts are held here. SetAvailableCurves supplies the curve list, ShowCurve picks the
 * curve whose axis units the readouts use, and UpdateFromModel clears the shown flag when no
 * curves exist. Turning the line on, or selecting a curve when none was current, recentres it on
 * the middle of the X axis's current range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class ReferenceLineViewModel : PropertyChangedNotifier
    {
        private readonly ChartSettingsViewModel _chartSettingsViewModel;
        private readonly ChartSettingsModel _model;
        private readonly IGxPFeature _gxPFeature;

        /// <summary>
        /// Starts empty, so UpdateFromModel hides the line until SetAvailableCurves provides
        /// curves.
        /// </summary>
        private List<SensorgramCurveViewModel> Curves { get; set; } = new List<SensorgramCurveViewModel>();

        public ReferenceLineViewModel(ChartSettingsViewModel chartSettingsViewModel, ChartSettingsModel model, IGxPFeature gxPFeature)
        {
            _chartSettingsViewModel = chartSettingsViewModel;
            _model = model;
            _gxPFeature = gxPFeature;
        }

        public bool IsReferenceLineShown
        {
            get => _model.IsReferenceLineShown;
            set
            {
                if (value == _model.IsReferenceLineShown)
                {
                    return;
                }

                // The order matters here. UpdateFromModel may reset the model flag to false when
                // there are no curves. The following move is then ignored, because
                // ReferenceLinePosition drops writes while the line is hidden; the same happens
                // when turning the line off.
                _model.IsReferenceLineShown = value;
                UpdateFromModel();
                MoveToMiddleOfXAxisRange();
                RaisePropertyChanged(() => IsReferenceLineShown);
            }
        }

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        private Point _referenceLinePosition;
        public Point ReferenceLinePosition
        {
            get => _referenceLinePosition;
            set
            {
                // While the line is hidden, writes are dropped entirely, so neither the point nor
                // the readouts change.
                if (!IsReferenceLineShown)
                {
                    return;
                }

                _referenceLinePosition = value;
                // Only X is persisted to the model; Y is kept only in the local point and its
                // readout.
                _model.ReferenceLineXValue = _referenceLinePosition.X;

                ReferenceLineXValue = Formatter.WithOneDecimal(_referenceLinePosition.X);
                ReferenceLineYValue = Formatter.WithOneDecimal(_referenceLinePosition.Y);

                RaisePropertyChanged(() => ReferenceLinePosition);
            }
        }

        /// <summary>
        /// Null when the stored index is -1, which is what IndexOf gives for a curve not in the
        /// list, or when the index is outside the current list.
        /// </summary>
        public SensorgramCurveViewModel CurrentCurve => CurrentCurveNumber >= 0 && CurrentCurveNumber < Curves.Count ? Curves[CurrentCurveNumber] : null;

        private int CurrentCurveNumber
        {
            get => _model.ReferenceLineCurveNumber;
            set
            {
                _model.ReferenceLineCurveNumber = value;
                // Only CurrentCurve is notified here; ShowCurve raises the dependent name and
                // readout properties itself.
                RaisePropertyChanged(() => CurrentCurve);
            }
        }

        private string _referenceLineXValue;

        public string ReferenceLineXValue
        {
            // The unit follows a space. For example, a value of 12.3 with unit s reads "12.3 s";
            // with no current curve the unit is empty and a trailing space remains.
            get => _referenceLineXValue + " " + XUnit;
            private set
            {
                // The comparison uses the stored number text without the unit, so a unit change
                // alone raises nothing here.
                if (Equals(_referenceLineXValue, value))
                {
                    return;
                }

                _referenceLineXValue = value;
                RaisePropertyChanged(() => ReferenceLineXValue);
            }
        }

        private string XUnit => CurrentCurve?.Curve.Axis.UnitX ?? "";

        private string _referenceLineYValue;
        public string ReferenceLineYValue
        {
            get => _referenceLineYValue + " " + YUnit;
            private set
            {
                if (Equals(_referenceLineYValue, value))
                {
                    return;
                }

                _referenceLineYValue = value;
                RaisePropertyChanged(() => ReferenceLineYValue);
            }
        }

        private string YUnit => CurrentCurve?.Curve.Axis.UnitY ?? "";

        internal void UpdateFromModel()
        {
            var curvesAreAvailable = Curves.Any();
            var referenceLineIsVisible = _model.IsReferenceLineShown && curvesAreAvailable;
            // The cleared flag is written back, so a model saying "shown" while no curves exist is
            // corrected in the model itself.
            _model.IsReferenceLineShown = referenceLineIsVisible;

            if (!referenceLineIsVisible)
            {
                return;
            }

            // A stored index past the end, say 5 with 3 curves, falls back to the first curve; a
            // negative index falls back the same way.
            if (CurrentCurveNumber >= 0 && CurrentCurveNumber < Curves.Count)
            {
                ShowCurve(Curves[CurrentCurveNumber]);
            }
            else
            {
                ShowFirstCurve();
            }
        }

        public string ReferenceLineCurveName => CurrentCurve == null ? string.Empty : CurveIdentifierStringProvider.CycleAndCurveName(CurrentCurve.Curve);

        public void SetAvailableCurves(List<SensorgramCurveViewModel> curves)
        {
            // The previous curve is captured before the list is swapped, because CurrentCurve
            // indexes into Curves.
            var previousCurve = CurrentCurve;
            Curves = curves;
            // The previous curve stays selected if List.Contains finds it in the new list.
            // Otherwise the first curve is chosen, or index -1 when the new list is empty.
            if (previousCurve != null && Curves.Contains(previousCurve))
            {
                ShowCurve(previousCurve);
            }
            else
            {
                ShowFirstCurve();
            }
        }

        private void ShowFirstCurve()
        {
            ShowCurve(Curves.FirstOrDefault());
        }

        public void ShowCurve(SensorgramCurveViewModel curve)
        {
            var oldCurve = CurrentCurve;
            // The index is stored even while the line is hidden, so the selection survives until
            // the line is shown.
            CurrentCurveNumber = Curves.IndexOf(curve);

            if (!_model.IsReferenceLineShown)
            {
                return;
            }

            // The line is recentred only when no curve was current before, so switching between
            // curves keeps a position the user placed.
            if (oldCurve == null)
            {
                MoveToMiddleOfXAxisRange();
            }

            RaisePropertyChanged(() => ReferenceLineCurveName);
            RaisePropertyChanged(() => ReferenceLineXValue);
            RaisePropertyChanged(() => ReferenceLineYValue);
        }

        private void MoveToMiddleOfXAxisRange()
        {
            Range xAxisRange = _chartSettingsViewModel.XAxis.CurrentMinMax;
            // For example, an X range of 0 to 600 puts the line at x = 300. The Y of 0 also
            // becomes the Y readout.
            double referenceLineX = (xAxisRange.Min + xAxisRange.Max) / 2;
            ReferenceLinePosition = new Point(referenceLineX, 0);
        }
    }
}
