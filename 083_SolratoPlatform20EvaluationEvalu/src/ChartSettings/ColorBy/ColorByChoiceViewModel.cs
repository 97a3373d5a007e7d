/*
 * Wraps one color-by option around a curve point source and turns each curve's value into a
 * display string. That string is both the label and the key into the option's color map. ValueFor,
 * ColorFor and IsVisible all go through ValueForPointSource, which shortens long comma-separated
 * lists to a limit text before formatting. OrderByValue returns that value unformatted. Equality
 * and hashing depend only on the wrapped ColorByChoice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public class ColorByChoiceViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// ValueFor returns this when the source has no value, and IsVisible ignores it when
        /// counting distinct values.
        /// </summary>
        private const string NonExistingName = "N/A";
        /// <summary>
        /// Label given to a Markers column whose value is empty, so curves without markers share
        /// one color key.
        /// </summary>
        private const string NoMarkerString = "None";

        public ICurvePointSource PointSource { get; }
        public ColorByChoice ColorByChoice { get; }

        public ColorByChoiceViewModel(ICurvePointSource pointSource, ColorByChoice colorByChoice, string name)
        {
            PointSource = pointSource;
            ColorByChoice = colorByChoice;
            DisplayName = name;
        }

        public string DisplayName { get; private set; }

        public static bool IsNumeric => false;
        public Dictionary<string, ChartColor> ColorMap => ColorByChoice.ColorMap;

        public ChartColor ColorFor(ICurveModel row)
        {
            // The key is the formatted string from ValueFor, so two curves share a color exactly
            // when their labels match, including any appended concentration unit.
            return ColorByChoice.GetColor(ValueFor(row));
        }

        public ChartColor ColorFor(string key)
        {
            return ColorByChoice.GetColor(key);
        }

        public string ValueFor(ICurveModel row)
        {
            var value = ValueForPointSource(row);
            if (value == null)
            {
                return NonExistingName;
            }

            if ((PointSource as GeneralVariableSource)?.ColumnType == GeneralVariableType.Markers && string.IsNullOrEmpty(value.ToString()))
            {
                value = NoMarkerString;
            }

            var formattedValue = ValueFormatter.Format(value, PointSource.ValueFormatType);
            // The curve's unit is appended only for the Concentration inject variable;
            // ConcentrationA and ConcentrationB stay as plain formatted values.
            if (IsConcentrationSource())
            {
                return $"{formattedValue} {row.ConcentrationUnit.ToStringForDisplay()}";
            }

            return formattedValue;
        }

        private bool IsConcentrationSource()
        {
            return PointSource as InjectVariableSource is InjectVariableSource
                   && (PointSource as InjectVariableSource).InjectVariable == InjectVariableType.Concentration;
        }

        public object OrderByValue(ICurveModel curve)
        {
            // Returns the value before formatting, so sorting follows the underlying type rather
            // than string order; a list over the limit is already replaced by the limit text.
            return ValueForPointSource(curve);
        }

        public bool IsVisible(List<ICurveModel> allCurves)
        {
            if (allCurves == null || allCurves.Count == 0)
            {
                return false;
            }

            // Values that are N/A or empty are dropped before counting. Curves labelled 1, 1 and
            // N/A give one distinct value, so the option is hidden; labels 1 and 2 make it
            // visible.
            var distinctValues = allCurves.Select(ValueFor).Where(v => v != NonExistingName && !string.IsNullOrEmpty(v))
                .ToList().Distinct().Count();
            return distinctValues > 1;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            var otherColorByChoice = (ColorByChoiceViewModel)obj;
            if (ColorByChoice == null || otherColorByChoice?.ColorByChoice == null)
            {
                return false;
            }

            return ColorByChoice.Equals(otherColorByChoice.ColorByChoice);

        }

        public override int GetHashCode()
        {
            // Hashes the same member that Equals compares, so equal view models produce equal hash
            // codes.
            return ColorByChoice.GetHashCode();
        }

        private object ValueForPointSource(ICurveModel curve)
        {
            var value = PointSource.ValueFor(curve);

            if (PointSource is ICurvePointSourceWithLimit pointSourceWithLimit)
            {
                var valueText = value as string;
                if (valueText != null && !string.IsNullOrEmpty(valueText))
                {
                    var values = valueText.Split(new[] { ", " }, StringSplitOptions.None);
                    // With LimitValue 3, the text "a, b, c" splits into three parts and is shown
                    // as LimitText, while "a, b" is kept. The split only recognises a comma
                    // followed by a space.
                    if (values.Length >= pointSourceWithLimit.LimitValue)
                    {
                        value = pointSourceWithLimit.LimitText;
                    }
                }
            }

            return value;
        }
    }
}
