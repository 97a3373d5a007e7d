/*
 * Defines a result-table column that shows one template parameter's setting for a series: either
 * its fit mode as short text or its start-value expression. GetValue first chooses the series'
 * current kinetics or affinity fit model whose settings name equals ModelName. It then looks up
 * the template parameter by ordinal name and returns an empty string on any miss. Columns are
 * equal when parameter, model name and column type match; Unit takes no part in equality or
 * hashing.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public sealed class FitModelParameterSettingsColumn : IResultTableColumn, IEquatable<FitModelParameterSettingsColumn>
    {
        public string Parameter { get; }
        public string ModelName { get; }
        public string Unit { get; }
        public FittedParameterSettingsType ColumnType { get; }

        /// <summary>
        /// The value is constant false, whatever the row holds.
        /// </summary>
        public bool IsNumeric => false;

        public FitModelParameterSettingsColumn(string parameter, string modelName, string unit,
            FittedParameterSettingsType columnType)
        {
            Parameter = parameter;
            ModelName = modelName;
            Unit = unit;
            ColumnType = columnType;
        }

        public IComparable GetValue(SeriesModel row)
        {
            // The result is null when neither current model's name matches.
            var fitModel = FindMatchingModel(row);
            // With duplicate parameter names the first match wins.
            var templateParameter = fitModel?.Settings.TemplateParameters.FirstOrDefault(t =>
                string.Equals(t.Name, Parameter, StringComparison.Ordinal));
            if (templateParameter == null)
            {
                // Cells in one column can therefore mix string.Empty and ExpressionColumnValue.
                // ExpressionColumnValue.CompareTo returns 0 against a string.
                return string.Empty;
            }

            switch (ColumnType)
            {
                case FittedParameterSettingsType.FitMode:
                    return templateParameter.FitAsShortString;
                case FittedParameterSettingsType.InitialValue:
                    return new ExpressionColumnValue(templateParameter.StartValueExpression);
                default:
                    // Any other enum value throws, so a new settings type needs its own case here.
                    throw new InvalidOperationException("Invalid settings type.");
            }
        }

        public ValueFormatType ContentType(SeriesModel row)
        {
            // The format type is Unspecified for every row.
            return ValueFormatType.Unspecified;
        }

        public bool Equals(FitModelParameterSettingsColumn other)
        {
            // The comparison with null goes through the overloaded operator, which calls static
            // object.Equals. That call settles null before coming back into this method, so it
            // does not recurse.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return
                Parameter == other.Parameter &&
                ModelName == other.ModelName &&
                ColumnType == other.ColumnType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is FitModelParameterSettingsColumn other && Equals(other);
        }

        public override int GetHashCode()
        {
            // The 397 multiplier mixes parameter, model name and cast enum value, matching the
            // three fields Equals compares.
            var hashCode = (Parameter != null ? Parameter.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (ModelName != null ? ModelName.GetHashCode() : 0);
            return (hashCode * 397) ^ ((int)ColumnType);
        }

        public static bool operator ==(FitModelParameterSettingsColumn left, FitModelParameterSettingsColumn right)
        {
            // Static object.Equals returns true for the same reference or two nulls and false for
            // one null; otherwise it calls the virtual Equals.
            return Equals(left, right);
        }

        public static bool operator !=(FitModelParameterSettingsColumn left, FitModelParameterSettingsColumn right)
        {
            return !Equals(left, right);
        }

        private FitModel FindMatchingModel(SeriesModel seriesModel)
        {
            // Kinetics is checked first, so if both models share ModelName the kinetics model is
            // returned. Both current models and their settings must be non-null for the lookup to
            // reach them.
            return string.Equals(seriesModel.CurrentFitModelKinetics.Settings.Name, ModelName, StringComparison.Ordinal)
                ? seriesModel.CurrentFitModelKinetics
                : string.Equals(seriesModel.CurrentFitModelAffinity.Settings.Name, ModelName, StringComparison.Ordinal)
                    ? seriesModel.CurrentFitModelAffinity
                    : null;
        }
    }
}
