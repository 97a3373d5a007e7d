/*
 * Wraps one editable ranking as a dialog row with a text name and a text value, each validated
 * through the base-class helpers before it is written to the ranking. Name is checked against the
 * sample field name character limit and Value against the sample field value range; lock state
 * comes from the injected feature.
 */
using System.Globalization;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    public class EditRankingViewModel : ValidationBase
    {
        private readonly IGxPFeature _gxPFeature;

        internal readonly EditableRanking Ranking;

        [UsedImplicitly]
        public string Name
        {
            get
            { 
                return _name;
            }
            set
            {
                SetName(value);
            }
        }

        private string _name;

        /// <summary>
        /// Marker passed to the int helper; a value equal to it reaches Ranking.Value as null, so
        /// -1 itself cannot be stored.
        /// </summary>
        private const int ErrorValue = -1;

        [UsedImplicitly]
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetValue(value);
            }
        }

        private string _value;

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

        public EditRankingViewModel(EditableRanking ranking, IGxPFeature gxPFeature)
        {
            // Ranking is assigned first because the Name and Value setters pass callbacks that
            // write to it.
            Ranking = ranking;
            _gxPFeature = gxPFeature;
            Name = ranking.Name;

            var rankingValue = ranking.Value;
            // A missing value becomes null text; otherwise the integer is formatted in the current
            // culture.
            Value = rankingValue != null ? rankingValue.Value.ToString(CultureInfo.CurrentCulture) : null;
        }

        private void SetName(string value)
        {
            SetViewModelStringProperty(value,
                out _name,
                () => Name,
                v => Ranking.Name = v,
                v => new ValidationString(ModelConstants.SampleFieldNameCharacterLimit).Validate(v), true, false);
        }

        private void SetValue(string value)
        {
            SetViewModelIntProperty(value,
                out _value,
                () => Value,
                v => Ranking.Value = v == ErrorValue ? null : v,
                v => new ValidationInt(ModelConstants.MinSampleFieldValue, ModelConstants.MaxSampleFieldValue).Validate(v), true, ErrorValue);
        }
    }
}
