/*
 * Presents a control-based cutoff for one curve group. Beyond the response handled by CutOffBase,
 * it edits a standard deviation and a selected control, and shows the control's average and
 * standard deviation as text. Values live in the ControlBasedGroupBoundary model; the view model
 * keeps only the typed standard-deviation text and a snapshot of the last standard deviation.
 * Edits to Response, StandardDeviation or SelectedControl write the model, RaisePropertyChanges
 * then notifies the callback and the bindings, and the displayed texts are refreshed. Recalculate
 * writes the snapshot back into the model and reformats everything.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;
using JetBrains.Annotations;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public class ControlBasedCutOff : CutOffBase
    {
        private readonly ControlBasedGroupBoundary _model;

        /// <summary>
        /// Snapshot of the standard deviation, taken at construction, after each response or
        /// deviation write and after a reference-line update; Recalculate writes it back into the
        /// model.
        /// </summary>
        private double? _lastStandardDeviation;

        /// <summary>
        /// Replaces the base setter. Clearing an already empty response returns early. A real
        /// change snapshots the deviation, raises all dependent properties, reformats the deviation
        /// text and keeps the typed response text. IsActive is raised whenever the old or new value
        /// is null, because only then can it flip.
        /// </summary>
        [UsedImplicitly]
        public override double? Response
        {
            get
            {
                return _model.Response;
            }
            set
            {
                var lastResponse = Response;
                if (lastResponse == null && value == null)
                {
                    return;
                }

                _model.Response = value;
                _lastStandardDeviation = StandardDeviation;

                if (!Equals(_model.Response, lastResponse))
                {
                    RaisePropertyChanges();
                    UpdateDisplayedStandardDeviation();
                    UpdateDisplayResult(true);
                }

                if (lastResponse == null || value == null)
                {
                    RaisePropertyChanged(() => IsActive);
                }

                UpdateDisplayResult(true);
            }
        }

        /// <summary>
        /// Null to null returns early; otherwise the model is written and the snapshot updated. On
        /// a real change the typed deviation text is kept (updateFromEditing true), while the
        /// response text is rebuilt from the model.
        /// </summary>
        public double? StandardDeviation
        {
            get
            {
                return _model.StandardDeviation;
            }
            set
            {
                var lastDeviation = StandardDeviation;
                if (lastDeviation == null && value == null)
                {
                    return;
                }

                _model.StandardDeviation = value;
                _lastStandardDeviation = StandardDeviation;
                if (!Equals(_model.StandardDeviation, lastDeviation))
                {
                    RaisePropertyChanges();
                    UpdateDisplayedStandardDeviation(true);
                    UpdateDisplayResult();
                }

                if (lastDeviation == null || value == null)
                {
                    RaisePropertyChanged(() => IsActive);
                }
            }
        }

        private string _displayedStandardDeviation;
        /// <summary>
        /// Text bound to the deviation input. Empty text clears the deviation, and because the
        /// StandardDeviation setter returns early when it is already null, the explicit
        /// UpdateDisplayedStandardDeviation call is what clears a lingering error. Unparsable or
        /// over-long text is kept, the model is left unchanged and an error is added.
        /// </summary>
        public string DisplayedStandardDeviation
        {
            get
            {
                return _displayedStandardDeviation;
            }
            set
            {
                if (_displayedStandardDeviation == value)
                {
                    return;
                }

                _displayedStandardDeviation = value;
                if (string.IsNullOrEmpty(_displayedStandardDeviation))
                {
                    StandardDeviation = null;
                    UpdateDisplayedStandardDeviation();
                    return;
                }

                // Only a leading sign, a decimal point and an exponent are allowed, in the current
                // culture, so whitespace or group separators fail. The length limit counts every
                // character: "-1.5e3" (6 characters) stores -1500, while an 18-digit string is
                // rejected even though it parses.
                if (double.TryParse(_displayedStandardDeviation, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.CurrentCulture, out double result) &&
                    _displayedStandardDeviation.Length <= 17)
                {
                    StandardDeviation = result;
                    UpdateDisplayedStandardDeviation(true);
                }
                else
                {
                    AddError(() => DisplayedStandardDeviation, @"Value invalid");
                    RaisePropertyChanged(() => DisplayedStandardDeviation);
                }
            }
        }

        /// <summary>
        /// Empty when no control is selected or the model has no average; otherwise formatted to
        /// three significant digits.
        /// </summary>
        public string ControlAverage
        {
            get
            {
                if (SelectedControl != null && _model.ControlAverage != null)
                {
                    return Formatter.WithThreeSignificantDigits(_model.ControlAverage.Value);
                }

                return "";
            }
        }

        /// <summary>
        /// Only the selected control is checked here, not the model value, before formatting.
        /// </summary>
        public string ControlStandardDeviation
        {
            get
            {
                return SelectedControl != null ? Formatter.WithThreeSignificantDigits(_model.ControlStandardDeviation) : "";
            }
        }

        /// <summary>
        /// A new control refreshes every dependent property and rebuilds both the deviation and the
        /// response text from the model, discarding any typed text.
        /// </summary>
        public string SelectedControl
        {
            get
            {
                return _model.SelectedControl;
            }
            set
            {
                if (SelectedControl == value)
                {
                    return;
                }

                _model.SelectedControl = value;
                RaisePropertyChanged(() => SelectedControl);

                RaisePropertyChanges();
                UpdateDisplayedStandardDeviation();
                UpdateDisplayResult();
            }
        }

        /// <summary>
        /// Copied once from the model's list in the constructor; later changes to that list are not
        /// picked up.
        /// </summary>
        public ObservableCollection<string> AvailableControls { get; private set; }

        /// <summary>
        /// The base constructor has already formatted the response text; here the deviation
        /// snapshot and text are initialised from the model.
        /// </summary>
        public ControlBasedCutOff(ControlBasedGroupBoundary model, ICutOffCallback cutOffCallback, IGxPFeature gxPFeature)
            : base(model, cutOffCallback, gxPFeature)
        {
            _model = model;
            AvailableControls = new ObservableCollection<string>(model.AvailableControls);

            _lastStandardDeviation = StandardDeviation;

            UpdateDisplayedStandardDeviation();
        }

        /// <summary>
        /// The base call writes the model, reformats the response text and notifies the callback;
        /// the deviation snapshot and text are then refreshed as well. Always returns true.
        /// </summary>
        public override bool SetResponseFromReferenceLine(double? value)
        {
            base.SetResponseFromReferenceLine(value);

            _lastStandardDeviation = StandardDeviation;
            UpdateDisplayedStandardDeviation();

            return true;
        }

        /// <summary>
        /// With updateFromEditing true the typed text is kept unless the model has no deviation, in
        /// which case it is cleared; with false the text is rebuilt from the model to three
        /// significant digits. Either way the input error is removed and the text is re-raised.
        /// </summary>
        private void UpdateDisplayedStandardDeviation(bool updateFromEditing = false)
        {
            if (updateFromEditing)
            {
                if (_model.StandardDeviation == null)
                {
                    _displayedStandardDeviation = "";
                }
            }
            else
            {
                _displayedStandardDeviation = _model.StandardDeviation != null ? Formatter.WithThreeSignificantDigits((double)_model.StandardDeviation) : "";
            }                
            RemoveError(() => DisplayedStandardDeviation);
            RaisePropertyChanged(() => DisplayedStandardDeviation);
        }

        /// <summary>
        /// Restores the deviation saved in _lastStandardDeviation, then raises every dependent
        /// property and rebuilds both texts from the model whether or not the restore changed
        /// anything.
        /// </summary>
        public override void Recalculate()
        {
            StandardDeviation = _lastStandardDeviation;
            RaisePropertyChanges();
            UpdateDisplayedStandardDeviation();
            UpdateDisplayResult();
        }

        /// <summary>
        /// The callback hears about the response change between the Response notification and the
        /// deviation-related ones, so it runs before those are raised.
        /// </summary>
        private void RaisePropertyChanges()
        {
            RaisePropertyChanged(() => Response);
            CutOffCallback.UpdateAfterRefLineResponseChanged();
            RaisePropertyChanged(() => StandardDeviation);
            RaisePropertyChanged(() => ControlAverage);
            RaisePropertyChanged(() => ControlStandardDeviation);
        }
    }
}
