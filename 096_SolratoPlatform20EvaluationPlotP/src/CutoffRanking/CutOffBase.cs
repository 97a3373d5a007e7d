/*
 * Shared base for per-group cutoff view models: it holds a group boundary model, exposes its
 * response as a number and as editable text, and reports edits to the cutoff callback. Typed text
 * is parsed into Response, whose setter writes the model and notifies the callback.
 * UpdateDisplayResult then either keeps the typed text or rebuilds it from the model with two
 * decimals, clears the input error and raises every property. A reference-line update writes the
 * model directly and uses a separate refresh without the BoundaryUpdated call. Subclasses supply
 * Recalculate.
 */
using System.Globalization;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;
using JetBrains.Annotations;


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public abstract class CutOffBase : ValidationBase, IBoundaryViewModel
    {
        private readonly IGroupBoundary _model;
        private readonly IGxPFeature _gxPFeature;

        internal readonly ICutOffCallback CutOffCallback;

        public abstract void Recalculate();

        [UsedImplicitly]
        public string GroupName { get; set; }

        public void ModelUpdated()
        {
        }

        /// <summary>
        /// True while the model holds a response, so it changes only when the response crosses
        /// null.
        /// </summary>
        public bool IsActive
        {
            get { return _model.Response != null;}
        }

        /// <summary>
        /// Lock state comes from the injected feature, not from the model.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _gxPFeature.IsLocked;
            }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        /// <summary>
        /// Clearing an already empty response returns early. A real change notifies the callback
        /// and keeps the typed text (updateFromEditing true), so text the user just entered is not
        /// reformatted under them.
        /// </summary>
        public virtual double? Response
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
                if (!Equals(_model.Response, lastResponse))
                {
                    CutOffCallback.UpdateAfterRefLineResponseChanged();
                    UpdateDisplayResult(true);
                }
                
                if (lastResponse == null || value == null)
                {
                    RaisePropertyChanged(() => IsActive);
                }
            }
        }

        /// <summary>
        /// Bypasses the Response setter, so UpdateAfterRefLineResponseChanged is not called; the
        /// text is always reformatted and BoundaryChangedFromReferenceLine is raised with no column
        /// type. Always returns true.
        /// </summary>
        public virtual bool SetResponseFromReferenceLine(double? value)
        {
            _model.Response = value;
            UpdateDisplayResultFromReferenceLineChange();
            CutOffCallback.BoundaryChangedFromReferenceLine(BoundaryColumnType.None);

            return true;
        }

        /// <summary>
        /// Raw text as last typed or formatted; it can hold invalid input while an error is shown.
        /// </summary>
        protected string DisplayedStringResponse { get; set; }

        /// <summary>
        /// Empty text clears the response; text of at most 17 characters that parses in the current
        /// culture sets it; anything else keeps the text and adds an error. Example: "12.5" sets
        /// 12.5 and the text stays "12.5".
        /// </summary>
        public string DisplayedResponse
        {
            get
            {
                return DisplayedStringResponse;
            }
            set
            {
                DisplayedStringResponse = value;
                if (string.IsNullOrEmpty(DisplayedStringResponse))
                {
                    Response = null;
                    UpdateDisplayResult();
                    return;
                }
                else if (LessCharactersThanDoubleSignificantNumber(DisplayedStringResponse))
                {
                    // NumberStyles.Float accepts surrounding whitespace, a leading sign, a decimal
                    // point and an exponent, but no group separators.
                    if (double.TryParse(DisplayedStringResponse, NumberStyles.Float, CultureInfo.CurrentCulture, out double result))
                    {
                        Response = result;
                        UpdateDisplayResult(true);
                        return;
                    }
                    else
                    {
                        AddError(() => DisplayedResponse, @"Value invalid");
                        RaisePropertyChanged(() => DisplayedResponse);
                    }
                }
                else
                {
                    AddError(() => DisplayedResponse, @"Value invalid");
                    RaisePropertyChanged(() => DisplayedResponse);
                }

                // Reached only on the two invalid paths; the valid paths notify through
                // UpdateDisplayResult.
                CutOffCallback.BoundaryUpdated();
            }
        }

        /// <summary>
        /// Counts every character, including sign, separator and exponent: "-1.25e+10" is 9
        /// characters.
        /// </summary>
        private static bool LessCharactersThanDoubleSignificantNumber(string value)
        {
            return value.Length <= 17;
        }

        protected CutOffBase(IGroupBoundary model, ICutOffCallback cutOffCallback, IGxPFeature gxPFeature)
        {
            // Fields are assigned before UpdateDisplayResult, which reads the model and calls the
            // callback.
            _model = model;
            _gxPFeature = gxPFeature;
            CutOffCallback = cutOffCallback;
            UpdateDisplayResult();
        }

        protected void UpdateDisplayResult()
        {
            UpdateDisplayResult(false);
        }

        /// <summary>
        /// With updateFromEditing true the typed text is kept unless the model has no response;
        /// with false it is rebuilt with two decimals. Either way the input error is cleared, the
        /// callback gets BoundaryUpdated and all properties are raised.
        /// </summary>
        protected void UpdateDisplayResult(bool updateFromEditing)
        {
            if(updateFromEditing)
            {
                if (_model.Response == null)
                {
                    DisplayedStringResponse = "";
                }
            }
            else
            {
                DisplayedStringResponse = _model.Response != null ? Formatter.WithTwoDecimals((double)_model.Response) : "";
            }

            RemoveError(() => DisplayedResponse);
            CutOffCallback.BoundaryUpdated();
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Same as the non-editing refresh but without BoundaryUpdated, since
        /// SetResponseFromReferenceLine reports through its own callback.
        /// </summary>
        private void UpdateDisplayResultFromReferenceLineChange()
        {
            DisplayedStringResponse = _model.Response != null ? Formatter.WithTwoDecimals((double)_model.Response) : "";
            RemoveError(() => DisplayedResponse);
            RaiseAllPropertiesChanged();
        }
    }
}
