/*
 * Edit-box view model for one group's binding-level cut-off, kept in step with a
 * BindingLevelGroupBoundary. The user can drive the cut-off in three ways: by typing a response
 * level, by typing a binding level as text, or by typing a percentage of hits. Each path writes
 * the model, recalculates or reformats, refreshes the two display strings and notifies the cut-off
 * callback. A response moved by a reference line takes its own path, which marks the response as
 * not coming from the edit box and reports through BoundaryChangedFromReferenceLine. After each
 * model recalculation, Recalculate decides whether to keep the response level or the percentage of
 * hits.
 */
using System.Globalization;
using System.Windows;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public class BindingLevelCutOff : CutOffBase
    {
        /// <summary>
        /// Used as the validation error text for both the binding-level text and the percentage
        /// field.
        /// </summary>
        private const string DisplayedBindingLevelErrorMessage = "Value invalid";

        /// <summary>
        /// Same object as the one passed to the base class, held with its concrete type so the
        /// binding-level members can be reached.
        /// </summary>
        private readonly BindingLevelGroupBoundary _model;
        /// <summary>
        /// Backing text for DisplayedBindingLevel. It can briefly hold unparsable input, so the
        /// user sees what was typed next to the validation error.
        /// </summary>
        private string _displayedBindingLevel;

        public override double? Response
        {
            get => _model.Response;
            set
            {
                // Setting null over null does nothing: clearing an already empty box raises no
                // events and does not recalculate.
                var previousValue = Response;

                if (previousValue == null && value == null)
                {
                    return;
                }

                _model.Response = value;
                // Marks the response as typed. SetResponseFromReferenceLine writes false here
                // instead.
                _model.ResponseSetFromEditBox = true;

                if (!Equals(_model.Response, previousValue))
                {
                    RaisePropertyChanged(() => Response);
                }

                // The both-null case has already returned, so this runs only when exactly one side
                // is null, i.e. when the cut-off switches between set and cleared. That is the
                // only case in which IsActive is re-announced.
                if (previousValue == null || value == null)
                {
                    RaisePropertyChanged(() => IsActive);
                }

                base.Response = value;

                // Recalculating after the new response is stored means UpdateDisplayedBindingLevel
                // formats values from the updated model rather than stale ones.
                _model.Recalculate();
                UpdateDisplayedBindingLevel();
            }
        }

        public double? BindingLevel
        {
            get => _model.BindingLevel;
            set
            {
                var previousValue = BindingLevel;

                if (previousValue == null && value == null)
                {
                    return;
                }

                // Null clears the level. Any other value goes through MathExtras.Clamp with bounds
                // 0 and 100, and the model is not recalculated here.
                _model.BindingLevel = value == null
                    ? null
                    : MathExtras.Clamp(value.GetValueOrDefault(), 0, 100);

                // The comparison runs after clamping, so a value that clamps to the stored one
                // raises nothing.
                if (!Equals(_model.BindingLevel, previousValue))
                {
                    RaiseAllPropertiesChanged();
                }

                if (previousValue == null || value == null)
                {
                    RaisePropertyChanged(() => IsActive);
                }
            }
        }

        public string DisplayedBindingLevel
        {
            get => _displayedBindingLevel;
            set
            {
                // Unchanged text returns early, so re-entering the same string neither
                // re-validates nor clears an error.
                if (_displayedBindingLevel == value)
                {
                    return;
                }

                _displayedBindingLevel = value;

                // Empty or null text clears the binding level and reformats, which also removes
                // any earlier error.
                if (string.IsNullOrEmpty(_displayedBindingLevel))
                {
                    BindingLevel = null;
                    UpdateDisplayedBindingLevel();
                    return;
                }

                double bindingLevel;
                // AllowDecimalPoint alone rejects signs, surrounding spaces and group separators,
                // so "-5" or " 5" fail to parse. Values above 100 are refused too: "150" parses
                // but still takes the error branch.
                if (double.TryParse(_displayedBindingLevel, NumberStyles.AllowDecimalPoint,
                        CultureInfo.CurrentCulture, out bindingLevel) && bindingLevel <= 100)
                {
                    BindingLevel = bindingLevel;
                    // Passing true makes a missing binding level blank the response text as well.
                    UpdateDisplayedBindingLevel(true);
                }
                else
                {
                    // On failure the raw text stays and the model is left untouched. The error is
                    // removed by the next call to either display refresh method.
                    AddError(() => DisplayedBindingLevel, DisplayedBindingLevelErrorMessage);
                    RaisePropertyChanged(() => DisplayedBindingLevel);
                }
            }
        }

        public int? PointsAbove => _model.PointsAbove;

        public int PointsTotal => _model.PointsTotal;

        public int? DisplayedPercentWithoutBindingBehaviorMarkerAboveCutOff
        {
            get => PercentWithoutBindingBehaviorMarkerAboveCutOff;
            set
            {
                // Non-null input is forced into 0–100: 130 becomes 100 and -4 becomes 0, so the
                // first branch below always runs for numbers. A null value fails every comparison
                // and lands in the error branch without changing the model.
                if (value < 0)
                {
                    value = 0;
                }

                if (100 < value)
                {
                    value = 100;
                }

                if (0 <= value && value <= 100)
                {
                    RemoveError(() => DisplayedPercentWithoutBindingBehaviorMarkerAboveCutOff);
                    PercentWithoutBindingBehaviorMarkerAboveCutOff = value;
                }
                else
                {
                    AddError(() => DisplayedPercentWithoutBindingBehaviorMarkerAboveCutOff,
                        DisplayedBindingLevelErrorMessage);
                }
            }
        }

        public int? PercentWithoutBindingBehaviorMarkerAboveCutOff
        {
            get => _model.PercentHits;
            set
            {
                // Equal values, including null over null, return without notifying.
                if (_model.PercentHits == value)
                {
                    return;
                }

                ApplyPercentHitsAndUpdate(value);
            }
        }

        private void ApplyPercentHitsAndUpdate(int? value)
        {
            // The percentage is written first so the display refresh and both callbacks see it.
            _model.PercentHits = value;
            UpdateDisplayedBindingLevel();
            CutOffCallback.BoundaryChanged();
            RaiseAllPropertiesChanged();
        }

        public int? PercentWithoutBindingBehaviorMarkerOfAll => _model.PercentWithoutBindingBehaviorMarkerOfAll;

        /// <summary>
        /// Mirrors the Response setter, but flags the response as set from a reference line, skips
        /// base.Response and the model recalculation, and reports through the reference-line
        /// callback. It returns true in every case, including the null-over-null no-op.
        /// </summary>
        public override bool SetResponseFromReferenceLine(double? value)
        {
            var previousValue = Response;

            if (previousValue == null && value == null)
            {
                return true;
            }

            _model.Response = value;
            _model.ResponseSetFromEditBox = false;

            if (!Equals(_model.Response, previousValue))
            {
                RaisePropertyChanged(() => Response);
            }

            if (previousValue == null || value == null)
            {
                RaisePropertyChanged(() => IsActive);
            }

            UpdateDisplayedBindingLevelFromReferenceLine();

            return true;
        }

        public override void Recalculate()
        {
            // Captured before the model recalculates, so the same percentage can be re-applied
            // afterwards when the response level is not kept.
            var percentHits = _model.PercentHits; 

            _model.Recalculate();

            // With KeepResponseLevel, the response stays and only the display is refreshed.
            // Otherwise the saved percentage is written back, which also notifies BoundaryChanged.
            if (_model.KeepResponseLevel)
            {
                UpdateDisplayedBindingLevelFromReferenceLine();
            }
            else
            {
                ApplyPercentHitsAndUpdate(percentHits);
            }
        }

        public BindingLevelCutOff(
            BindingLevelGroupBoundary model,
            ICutOffCallback cutOffCallback,
            IGxPFeature gxPFeature
        ) :  base(model, cutOffCallback, gxPFeature)
        {
            _model = model;
            // Fills both display strings from the model at once, which already invokes
            // CutOffCallback.BoundaryChanged during construction.
            UpdateDisplayedBindingLevel();
        }

        private void UpdateDisplayedBindingLevel(bool updateFromEditing = false)
        {
            // This branch differs from the other only when a response exists: with editing flagged
            // and no binding level, the response text is cleared instead of formatted.
            if (updateFromEditing && !_model.BindingLevel.HasValue)
            {
                _displayedBindingLevel = "";
                DisplayedStringResponse = "";
            }
            else
            {
                _displayedBindingLevel = _model.BindingLevel != null
                    ? Formatter.WithTwoDecimals(_model.BindingLevel.Value)
                    : "";

                DisplayedStringResponse = _model.Response != null ? Formatter.WithTwoDecimals(_model.Response.Value) : "";
            }

            // Any refresh clears an earlier parse error on the binding-level text.
            RemoveError(() => DisplayedBindingLevel);
            RaiseAllPropertiesChanged();
            CutOffCallback.BoundaryChanged();
        }

        private void UpdateDisplayedBindingLevelFromReferenceLine()
        {
            // Same formatting as UpdateDisplayedBindingLevel, but the change is reported as
            // BoundaryColumnType.CutOff through the reference-line callback.
            _displayedBindingLevel = _model.BindingLevel != null
                ? Formatter.WithTwoDecimals(_model.BindingLevel.Value)
                : "";

            DisplayedStringResponse = _model.Response != null ? Formatter.WithTwoDecimals(_model.Response.Value) : "";
            RemoveError(() => DisplayedBindingLevel);
            RaiseAllPropertiesChanged();
            CutOffCallback.BoundaryChangedFromReferenceLine(BoundaryColumnType.CutOff);
        }

        /// <summary>
        /// Called by the screen view model after a marker setting index changes. It recalculates
        /// this row and re-announces the two percentage properties shown in the table.
        /// </summary>
        public void UpdateBindingBehaviorMarkerPoints()
        {
            Recalculate();
            RaisePropertyChanged(() => DisplayedPercentWithoutBindingBehaviorMarkerAboveCutOff);
            RaisePropertyChanged(() => PercentWithoutBindingBehaviorMarkerOfAll);
        }
    }
}
