/*
 * Turns a concentration value model into display text, with or without its unit. The model's value
 * type chooses which of its three values is shown and whether a "> " or "< " prefix is added. Any
 * other type reads "N/A". Text is rebuilt on every property read, and nothing is cached.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ConcentrationValueViewModel : PropertyChangedNotifier
    {
        private readonly ConcentrationValueModel _model;
        private readonly ConcentrationUnitDataModelType _concentrationUnit;

        public string CalculatedConcentration => BuildText();

        public string CalculatedConcentrationWithUnit => BuildTextWithUnit();

#region Text building

        private string BuildText()
        {
            switch (_model.ValueType)
            {
                case ConcentrationValueType.GreaterThan:
                    return "> " + Format(_model.GreaterThanValue);

                case ConcentrationValueType.LessThan:
                    return "< " + Format(_model.LessThanValue);

                case ConcentrationValueType.EqualTo:
                    return Format(_model.EqualToValue);

                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// Mirrors BuildText but appends the unit after each number. For a GreaterThan value the
        /// result is "&gt; ", the formatted number, a space and the unit's display text. The "N/A"
        /// case carries no unit.
        /// </summary>
        private string BuildTextWithUnit()
        {
            switch (_model.ValueType)
            {
                case ConcentrationValueType.GreaterThan:
                    return "> " + FormatWithUnit(_model.GreaterThanValue);

                case ConcentrationValueType.LessThan:
                    return "< " + FormatWithUnit(_model.LessThanValue);

                case ConcentrationValueType.EqualTo:
                    return FormatWithUnit(_model.EqualToValue);

                default:
                    return "N/A";
            }
        }

        /// <summary>
        /// The unit is appended whatever the formatter returns, including for a null value.
        /// </summary>
        private string FormatWithUnit([CanBeNull]float? value)
        {
            return Format(value) + " " + _concentrationUnit.ToStringForDisplay();
        }

        /// <summary>
        /// Every variant uses the same ValueFormatter format type, so bounded and exact values are
        /// rounded alike.
        /// </summary>
        private static string Format([CanBeNull]float? value)
        {
            return ValueFormatter.Format(value, ValueFormatType.FourDigitsFixedPointOrScientific);
        }

        #endregion

        public ConcentrationValueViewModel(ConcentrationValueModel model, ConcentrationUnitDataModelType concentrationUnit)
        {
            _model = model;
            _concentrationUnit = concentrationUnit;
        }
    }
}
