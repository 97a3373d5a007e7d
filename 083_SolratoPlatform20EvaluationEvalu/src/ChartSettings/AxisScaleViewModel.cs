/*
 * Keeps the minimum and maximum text fields of one chart axis in step with an IAxisScaleModel and
 * the chart's shared ChartZooming. Typed bounds are parsed with the current culture into float
 * fields and checked against each other and against the logarithmic limit. On a manual axis they
 * are written to the model's Scale only when min < max. Accepting one bound re-checks the other,
 * and switching log or auto-scale mode re-reads the model bounds into the strings, which re-runs
 * validation. Visible, Text, Unit and CurrentMinMax are plain notifying values that are not stored
 * in the model.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Common.Resources;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings
{
    public class AxisScaleViewModel
        :ValidationBase,
         IChartAxis
    {
        #pragma warning disable 1591
        /// <summary>
        /// The grid-line, log and auto-scale flags and the stored scale live only in _model; the
        /// properties below read and write it directly and keep no local copy.
        /// </summary>
        private readonly IAxisScaleModel _model;
        /// <summary>
        /// The same ChartZooming instance is given to every axis of a ChartSettingsViewModel, so a
        /// zoom-out triggered here resets the whole chart view.
        /// </summary>
        private readonly ChartZooming _zooming;
        private readonly IAxisSettingCallback _callback;
        private readonly IGxPFeature _gxPFeature;

        private bool _visible = true;
        private string _text;
        private string _unit;
        /// <summary>
        /// _minScaleInGui and _maxScaleInGui hold the last parsed bounds; a failed float.TryParse
        /// still overwrites the field with 0.
        /// </summary>
        private float _minScaleInGui;
        private string _minScaleInUiString;
        private float _maxScaleInGui;
        private string _maxScaleInUiString;
        /// <summary>
        /// Starts as 0..100; UpdateZoom copies this range into Scale when the axis switches to
        /// manual.
        /// </summary>
        private Range _currentMinMax = new MinMaxRange(0, 100);

        private IMajorTickLabelProvider _majorTickLabelProvider = new EvaluationChartLabelProvider(false, CultureInfo.CurrentCulture);

        public bool Visible
        {
            get { return _visible; }
            set { this.SetAndRaise(value, () => Visible, ref _visible); }
        }


        public string Text
        {
            get { return _text; }
            set { this.SetAndRaise(value, () => Text, ref _text); }
        }

        public string Unit
        {
            get { return _unit; }
            set { this.SetAndRaise(value, () => Unit, ref _unit); }
        }

        public bool IsMajorGridLinesShown
        {
            get
            {
                return _model.IsMajorGridLinesShown;
            }
            set
            {
                if (value == _model.IsMajorGridLinesShown)
                {
                    return;
                }
                _model.IsMajorGridLinesShown = value;
                RaisePropertyChanged(() => IsMajorGridLinesShown);
            }
        }

        public bool IsMinorGridLinesShown
        {
            get
            {
                return _model.IsMinorGridLinesShown;
            }
            set
            {
                if (value == _model.IsMinorGridLinesShown)
                {
                    return;
                }
                _model.IsMinorGridLinesShown = value;
                RaisePropertyChanged(() => IsMinorGridLinesShown);
            }
        }

        public bool IsLogarithmic
        {
            get { return _model.IsLogarithmic; }
            set
            {
                if (_model.IsLogarithmic == value)
                {
                    return;
                }
                _model.IsLogarithmic = value;
                _callback.LogscaleChanged();

                // Re-reading the bounds re-validates them under the new mode; e.g. turning log on
                // for a manual axis with minimum 0 fails, since 0 is not above float.Epsilon, and
                // the model scale is left unchanged.
                MinScale = _model.Scale.Min.ToString("G4", CultureInfo.CurrentCulture);
                MaxScale = _model.Scale.Max.ToString("G4", CultureInfo.CurrentCulture);

                RaisePropertyChanged(() => IsLogarithmic);

                _zooming.ZoomOutToShowMax();
            }
        }

        public ChartScalingMode ScalingMode
        {
            // ScalingMode is only a view of IsAutoScale, which is why the IsAutoScale setter also
            // raises ScalingMode.
            get => !IsAutoScale 
                ? ChartScalingMode.Manual 
                : ChartScalingMode.Automatic;
            set => IsAutoScale = value == ChartScalingMode.Automatic;
        }

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public bool IsAutoScale
        {
            get { return _model.IsAutoScale; }
            set
            {
                if (_model.IsAutoScale == value)
                {
                    return;
                }
                _model.IsAutoScale = value;
                // Runs after the flag is stored, so it acts only when switching to manual, seeding
                // the manual scale from the currently shown range.
                UpdateZoom();

                // G4 keeps four significant digits, so 3.14159 becomes "3.142", and on a manual
                // axis re-validation writes that rounded value back into the model.
                MinScale = _model.Scale.Min.ToString("G4", CultureInfo.CurrentCulture);
                MaxScale = _model.Scale.Max.ToString("G4", CultureInfo.CurrentCulture);
                RaisePropertyChanged(() => IsAutoScale);
                RaisePropertyChanged(() => ScalingMode);
                _zooming.ZoomOutToShowMax();
            }
        }

        private bool ValidateMinScale()
        {
            var valueOk = float.TryParse(_minScaleInUiString, System.Globalization.NumberStyles.Float, CultureInfo.CurrentCulture, out _minScaleInGui);

            var lowerLimit = float.MinValue;
            // On a log axis the minimum must be strictly above float.Epsilon, which rejects zero
            // and negatives; a linear axis accepts anything down to float.MinValue.
            if (IsLogarithmic)
            {
                lowerLimit = float.Epsilon;
                valueOk = valueOk && _minScaleInGui > lowerLimit;
            }

            // On an auto-scaled axis ValidateScale returns true even for unparseable text;
            // otherwise it also demands min < max and writes the model.
            valueOk = ValidateScale(valueOk);

            var errorType = NumberValidationProblemType.ValueTooLargeOrSmallForCurrentRepresentation;
            // Crossed bounds report the ordering problem; any other failure is reported as a range
            // problem with the range lowerLimit to the current maximum.
            if (_minScaleInGui > _maxScaleInGui)
            {
                errorType = NumberValidationProblemType.YcoordinateGreaterThanZcoordinate;
            }

            HandleDoubleValidation(
                () => MinScale,
                new DoubleValidationResult(
                    valueOk,
                    lowerLimit,
                    _maxScaleInGui,
                    errorType));

            return valueOk;
        }

        /// <summary>
        /// Widens the stored scale slightly on both sides; a linear 0..200 (Size 200) gives
        /// -0.02..200.02.
        /// </summary>
        public Range ManualMinMax => new MinMaxRange(_model.Scale.Min - FixFloatingPointInprecisionMinimum(), _model.Scale.Max + FixFloatingPointInprecisionMaximum());

        private double FixFloatingPointInprecisionMinimum()
        {
            if (!IsLogarithmic)
            {
                return _model.Scale.Size * 0.0001;
            }
            // In log mode the margin is 1% of the bound itself, e.g. 10..1000 becomes 9.9..1010.
            return _model.Scale.Min / 100f;
        }

        private double FixFloatingPointInprecisionMaximum()
        {
            if (!IsLogarithmic)
            {
                return _model.Scale.Size * 0.0001;
            }
            return _model.Scale.Max / 100f;
        }

        public Range CurrentMinMax
        {
            get
            {
                return _currentMinMax;
            }
            set
            {
                this.SetAndRaise(value, () => CurrentMinMax, ref _currentMinMax);
            }
        }

        public string MinScale
        {
            get { return _minScaleInUiString; }
            set
            {
                _minScaleInUiString = value;
                // The maximum is re-checked only when the minimum passes, so an error on the
                // maximum that came from the old minimum is re-evaluated once the minimum is
                // corrected.
                if (ValidateMinScale())
                {
                    ValidateMaxScale();
                }
            }
        }

        private bool ValidateMaxScale()
        {
            var valueOk = float.TryParse(_maxScaleInUiString, System.Globalization.NumberStyles.Float, CultureInfo.CurrentCulture, out _maxScaleInGui);

            var lowerLimit = float.MinValue;
            if (IsLogarithmic)
            {
                lowerLimit = float.Epsilon;
                valueOk = valueOk && _maxScaleInGui > lowerLimit;
            }

            valueOk = ValidateScale(valueOk);
            var errorType = NumberValidationProblemType.ValueTooLargeOrSmallForCurrentRepresentation;
            if (_minScaleInGui > _maxScaleInGui)
            {
                errorType = NumberValidationProblemType.YcoordinateLesserThanZcoordinate;
            }

            // The maximum's allowed range starts at the larger of the log limit and the parsed
            // minimum, e.g. minimum 5 on a linear axis gives 5..float.MaxValue.
            HandleDoubleValidation(
                  () => MaxScale,
                  new DoubleValidationResult(
                      valueOk,
                      Math.Max(lowerLimit, _minScaleInGui),
                      float.MaxValue,
                      errorType));

            return valueOk;
        }

        public string MaxScale
        {
            get { return  _maxScaleInUiString; }
            set
            {
                 _maxScaleInUiString = value;
                if (ValidateMaxScale())
                {
                    ValidateMinScale();
                }
            }
        }

        public FloatRange Scale
        {
            get
            {
                return _model.Scale;
            }
            set
            {
                // Both floats are set before the strings so the minimum is checked against the new
                // maximum; moving 0..10 to 20..30, min 20 is compared with 30, not 10.
                _minScaleInGui = value.Min;
                _maxScaleInGui = value.Max;
                MinScale = value.Min.ToString("G4", CultureInfo.CurrentCulture);
                MaxScale = value.Max.ToString("G4", CultureInfo.CurrentCulture);
            }
        }

        public IMajorTickLabelProvider MajorTickLabelProvider
        {
            get
            {
                return _majorTickLabelProvider;
            }
            set
            {
                // Reference comparison: assigning the same provider instance raises no
                // notification.
                if (ReferenceEquals(_majorTickLabelProvider, value))
                {
                    return;
                }

                _majorTickLabelProvider = value;
                RaisePropertyChanged(() => MajorTickLabelProvider);
            }
        }

        #pragma warning restore

        public AxisScaleViewModel(
            IAxisScaleModel model,
            ChartZooming zooming,
            IAxisSettingCallback callback,
            IGxPFeature gxPFeature)
        {
            _model = model;
            _zooming = zooming;
            _callback = callback;
            // Scale validation reads _model and may call _zooming, so both must be assigned before
            // this line.
            Scale = _model.Scale;
            _gxPFeature = gxPFeature;
        }

        private void UpdateZoom()
        {
            if (IsAutoScale)
            {
                return;
            }
            // The range is held as doubles and narrowed to float here.
            Scale = new FloatRange((float)_currentMinMax.Min, (float)_currentMinMax.Max);
        }

        private bool ValidateScale(bool valueOk)
        {
            if (IsAutoScale)
            {
                return true;
            }
            // A manual scale needs a successful parse, min < max and, for log, a minimum above
            // float.Epsilon; only then is the model updated.
            valueOk = valueOk && _minScaleInGui < _maxScaleInGui && (!IsLogarithmic || _minScaleInGui > float.Epsilon);
            if (valueOk)
            {
                _model.Scale = new FloatRange(_minScaleInGui, _maxScaleInGui);
                
                RaisePropertyChanged(()=>ManualMinMax);
                RaisePropertyChanged(() => Scale);

                // Only an unzoomed chart is zoomed out to show the changed scale; a zoomed-in view
                // is left as is.
                if (!_zooming.IsZoomed)
                {
                    _zooming.ZoomOutToShowMax();
                }
            }
            // MaxScale/MinScale are validated before MinMax, so make sure to raise the change after MinMax!
            RaisePropertyChanged(() => MaxScale);
            RaisePropertyChanged(() => MinScale);

            return valueOk;
        }

        public void UpdateScaleFromModel()
        {
            // Goes through the Scale setter, so the text fields and their validation state are
            // refreshed from the current model values.
            Scale = _model.Scale;
        }
    }
}
