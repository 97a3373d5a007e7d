/*
 * Adapts one chip spot's channel data for editing. Inclusion, curve type and ligand write straight
 * through to the shared EvaluationPropertiesChipSpotModel. Ligand weight is held as text,
 * validated, and parsed back into the model's nullable integer. Each write-through setter skips
 * unchanged values and raises a property change only on a real change. Weight changes also notify
 * the owning IHasErrorCallback so the parent can re-evaluate errors. Immobilization level, run
 * name and date are read-only values from the spot's ChipSpotDataModel, and lock state from the
 * GxP feature disables editing.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public class EvaluationPropertiesChannelPropertiesViewModel : ValidationBase
    {
        private readonly EvaluationPropertiesChipSpotModel _model;
        private readonly IHasErrorCallback _errorCallback;
        private readonly ChipSpotDataModel _chipSpotData;
        private readonly bool _solventCorrectionPerformed;
        private readonly bool _immobilizationDateHasTime;
        private readonly IGxPFeature _gxPFeature;

        private string _weight;

        internal EvaluationPropertiesChannelPropertiesViewModel(EvaluationPropertiesChipSpotModel model, IHasErrorCallback errorCallback, bool curveTypeSelectionVisible, bool solventCorrectionPerformed, bool immobilizationDateHasTime, IGxPFeature gxPFeature)
        {
            _model = model;
            _errorCallback = errorCallback;
            _chipSpotData = model.ChipSpotData;
            CurveTypeSelectionVisible = curveTypeSelectionVisible;
            _solventCorrectionPerformed = solventCorrectionPerformed;
            _immobilizationDateHasTime = immobilizationDateHasTime;
            _gxPFeature = gxPFeature;
            // Assigning through the Weight setter validates the initial value and writes it back
            // to the model at construction. Because that validation calls _errorCallback, the
            // callback must be assigned above this line. A model weight of 250 shows as "250",
            // while a null weight leaves the text null.
            Weight = _model.LigandWeight?.ToString("0", CultureInfo.CurrentCulture);
        }

        public bool IsLocked => _gxPFeature.IsLocked;
        public bool IsLockable => _gxPFeature.IsLockable;

        public int ChannelNumber => _model.ChipSpotData.Channel;
        public bool ChannelIsEnabled => _model.IsChannelEnabled;

        public bool IncludeIsChecked
        {
            get { return _model.Included; }
            set
            {
                if (_model.Included == value)
                {
                    return;
                }
                _model.Included = value;
                RaisePropertyChanged(() => IncludeIsChecked);
            }
        }

        public CurveTypeOption SelectedCurveType
        {
            get { return _model.CurveType; }
            set
            {
                if (_model.CurveType == value)
                {
                    return;
                }
                _model.CurveType = value;
                RaisePropertyChanged(() => SelectedCurveType);
            }
        }

        /// <summary>
        /// This and CurveTypeIsEnabled read IsLocked on every access, so they follow the GxP
        /// feature's lock state at the time they are read.
        /// </summary>
        public bool EnableChannelType => !IsLocked;
        /// <summary>
        /// The combo stays enabled when solvent correction was not performed, and only while the
        /// evaluation is not locked.
        /// </summary>
        public bool CurveTypeIsEnabled => !_solventCorrectionPerformed && !IsLocked;
        public bool CurveTypeSelectionVisible { get; }

        public string Ligand
        {
            get { return _model.Ligand; }
            set
            {
                if (_model.Ligand == value)
                {
                    return;
                }
                _model.Ligand = value;
                RaisePropertyChanged(() => Ligand);
            }
        }

        public string Weight
        {
            get { return _weight; }
            set
            {
                // Unlike the other setters, this one has no equality check, so every assignment
                // revalidates, updates the model and notifies the error callback.
                _weight = value;
                HandleWeightValidation();
                RaisePropertyChanged(() => Weight);
            }
        }

        private void HandleWeightValidation()
        {
            // Blank or whitespace text gets a passing result, so an empty weight is allowed. Any
            // other text is checked by ValidationInt against the bounds 1 and 999999999.
            var weight = !string.IsNullOrWhiteSpace(_weight) ? new ValidationInt(1, 999999999).Validate(_weight) : new DoubleValidationResult(true, 1d, 999999999d, NumberValidationProblemType.None);
            HandleDoubleValidation(() => Weight, weight);
            // The model is updated separately from the validation outcome. For example, "1500"
            // stores 1500, while "abc" or blank text stores null, so an unparsable entry never
            // leaves an earlier number in the model. Parsing uses the current culture, matching
            // the culture the constructor uses to display the weight.
            if (int.TryParse(_weight, NumberStyles.Integer, CultureInfo.CurrentCulture, out var result))
            {
                _model.LigandWeight = result;
            }
            else
            {
                _model.LigandWeight = null;
            }
            RaiseHasError();
        }

        /// <summary>
        /// Notifies the owner first, then raises HasErrors for bindings on this view model itself.
        /// </summary>
        private void RaiseHasError()
        {
            _errorCallback.HasErrorChanged();
            RaisePropertyChanged(() => HasErrors);
        }

        public int? WeightAsNumber => _model.LigandWeight;

        /// <summary>
        /// A missing chip spot data object or a missing level gives an empty string rather than a
        /// formatted number. Otherwise the level is shown with one decimal.
        /// </summary>
        public string Level => _chipSpotData?.ImmobilizationLevel == null ? string.Empty : Formatter.WithOneDecimal(_chipSpotData.ImmobilizationLevel.Value);
        public double? LevelAsNumber => _chipSpotData?.ImmobilizationLevel;

        public string ImmobilizationRunName => _chipSpotData?.ImmobilizationRunName ?? string.Empty;

        public DateTimeOffset? ChipSpotImmobilizationDate => _chipSpotData?.ImmobilizationDate;

        public string Timestamp
        {
            get
            {
                if (!ChipSpotImmobilizationDate.HasValue)
                {
                    return string.Empty;
                }
                // _immobilizationDateHasTime is fixed at construction and selects the date-only
                // format when it is false, so no time part is shown for such dates.
                if (!_immobilizationDateHasTime)
                {
                    return Formatter.FormatDateWithoutTime(ChipSpotImmobilizationDate.Value, CultureInfo.CurrentCulture);
                }
                return Formatter.FormatDate(ChipSpotImmobilizationDate.Value, CultureInfo.CurrentCulture);
            }
        }
    }
}
