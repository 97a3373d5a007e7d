/*
 * Lets the user edit one axis's manual range as two text fields. Every edit parses both texts and
 * checks that min is below max, with both clamped to a small positive floor on a logarithmic
 * scale. Only a valid pair is written into the shared ThumbnailAxisSettings, followed by a Range
 * notification and a ManualScaleChanged callback. PointMinMax is an immutable pair of doubles used
 * for data bounds.
 */
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using System.Globalization;
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    /// <summary>
    /// A wrapper around <see cref="FloatRange"/>.
    /// </summary>
    public class FloatRangeViewModel : ValidatingViewModel
    {
        private readonly ThumbnailAxisSettings _settings;
        private readonly IThumbnailAxisSettingCallback _thumbnailAxisSettingsCallback;
        /// <summary>
        /// Raw text as typed, which may not parse. The settings keep the last valid pair until both
        /// fields validate again.
        /// </summary>
        private string _min;
        private string _max;
        private bool _isLogarithmicScale;

        /// <summary>
        /// The GxP feature for access control.
        /// </summary>
        private readonly IGxPFeature _gxPFeature;

        /// <summary>
        /// The current range, collapsed from <see cref="Min"/> and <see cref="Max"/>.
        /// </summary>
        public FloatRange Range => new FloatRange(_settings.ManualMin, _settings.ManualMax);

        /// <summary>
        /// The lower limit of the range.
        /// </summary>
        public string Min
        {
            get { return _min; }
            set
            {
                // Setting the same text again skips validation and the callback.
                if (Equals(_min, value))
                {
                    return;
                }
                _min = value;

                Validate();
            }
        }

        /// <summary>
        /// The upper limit of the range.
        /// </summary>
        public string Max
        {
            get { return _max; }
            set
            {
                if (Equals(_max, value))
                {
                    return;
                }
                _max = value;

                Validate();
            }
        }

        /// <summary>
        /// Both texts are replaced before a single validation. Setting Min and Max one at a time
        /// would fail in between: moving 1..100 to 200..300 would first test 200 against 100.
        /// </summary>
        public void SetMinMax(float min, float max)
        {
            // Compares against the stored range rather than the texts, so a pair equal to the
            // stored range causes no work.
            if (Equals(min, _settings.ManualMin) && Equals(max, _settings.ManualMax))
            {
                return;
            }

            _min = min.ToString(CultureInfo.CurrentCulture);
            _max = max.ToString(CultureInfo.CurrentCulture);

            Validate();
        }

        public bool IsLogarithmicScale
        {
            get { return _isLogarithmicScale; }
            // Switching the scale mode revalidates the current texts, so turning on log scale can
            // clamp a stored range that reaches zero or below.
            set
            {
                if (value == _isLogarithmicScale)
                {
                    return;
                }
                _isLogarithmicScale = value;

                Validate();
            }
        }

        /// <summary>
        /// Gets whether the feature is locked.
        /// </summary>
        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FloatRangeViewModel(ThumbnailAxisSettings settings, IThumbnailAxisSettingCallback thumbnailAxisSettingsCallback, IGxPFeature gxPFeature)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            _settings = settings;
            _thumbnailAxisSettingsCallback = thumbnailAxisSettingsCallback;
            _min = _settings.ManualMin.ToString(CultureInfo.CurrentCulture);
            _max = _settings.ManualMax.ToString(CultureInfo.CurrentCulture);
            _gxPFeature = gxPFeature;
            // Validation runs during construction and, when the stored range is valid, calls
            // ManualScaleChanged, so the callback must be usable before the constructor returns.
            Validate();
        }

        private void Validate()
        {
            // float.TryParse without a format provider uses the current culture, which matches the
            // ToString(CultureInfo.CurrentCulture) calls that produce the texts.
            var minParsed = float.TryParse(_min, out var minFloat);
            var maxParsed = float.TryParse(_max, out var maxFloat);

            if (minParsed && maxParsed)
            {
                if (_isLogarithmicScale)
                {
                    // Clamping to 1e-13 keeps both bounds positive for logarithmic axes. For
                    // example, "0" and "10" become 1e-13 and 10, which is valid, while "-5" and
                    // "0" both become 1e-13, which fails the next check.
                    minFloat = (float) Math.Max(minFloat, 1e-13);
                    maxFloat = (float) Math.Max(maxFloat, 1e-13);
                }

                // Equal bounds are rejected as well as inverted ones.
                var isMinValid = minFloat < maxFloat;
                // Both fields get the same message, so the error shows on whichever one the user
                // is looking at.
                SetValueValidCustomErrorMessage(nameof(Max), isMinValid, "Min must be less than Max");
                SetValueValidCustomErrorMessage(nameof(Min), isMinValid, "Min must be less than Max");
                if (isMinValid)
                {
                    // The texts are rewritten from the parsed values, so a clamped value or a
                    // reformatted number replaces what was typed.
                    _min = minFloat.ToString(CultureInfo.CurrentCulture);
                    _max = maxFloat.ToString(CultureInfo.CurrentCulture);

                    _settings.ManualMin = minFloat;
                    _settings.ManualMax = maxFloat;
                    RaisePropertyChanged(() => Range);
                    // The callback runs only after the settings hold the new pair, so listeners
                    // that rescale read the updated range.
                    _thumbnailAxisSettingsCallback.ManualScaleChanged();
                }
            }
            else
            {
                // When parsing fails, each field is marked on its own parse result, so only the
                // unparsable field shows the error.
                SetValueValidCustomErrorMessage(nameof(Min), minParsed, "Min must be a valid number");
                SetValueValidCustomErrorMessage(nameof(Max), maxParsed, "Max must be a valid number");
            }

            // Raised on every validation, so bound controls pick up any rewritten text.
            RaisePropertyChanged(() => Max);
            RaisePropertyChanged(() => Min);
        }
    }

    /// <summary>
    /// Immutable lower and upper bounds, as returned by the list view model's bound finders.
    /// </summary>
    public class PointMinMax
    {
        public double MinimumValue { get; }
        public double MaximumValue { get; }

        public PointMinMax(double min, double max)
        {
            MinimumValue = min;
            MaximumValue = max;
        }
    }
}
