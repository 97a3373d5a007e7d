/*
 * Supplies one numeric result-table cell per series: the value of a named fit parameter, taken
 * from whichever current fit (kinetics or affinity) was made with the model named by the column.
 * GetValue first finds that fit. It then asks the fit for the global parameter value of the
 * column's type, and falls back to the report parameter value when that lookup returns null.
 * Equality combines parameter, model name and parameter type.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{
    public class FitModelParameterColumn : IResultTableColumn
    {
        public FittedParameterType ColumnType { get; private set; }

        public string Parameter { get; private set; }

        public string Unit { get; private set; }

        public string ParameterAndUnit { get; private set; }

        public string ModelName { get; private set; }

        public bool IsNumeric => true;

        public FitModelParameterColumn(string parameter, string unit, string modelName, FittedParameterType columnType)
        {
            ColumnType = columnType;
            Parameter = parameter;
            Unit = unit;
            // The unit is appended in parentheses only when one is given: parameter "ka" with unit
            // "1/Ms" gives "ka (1/Ms)", while a null or empty unit gives just "ka".
            ParameterAndUnit = Parameter + (!String.IsNullOrEmpty(Unit) ? " (" + Unit + ")" : String.Empty);
            ModelName = modelName;
        }

        public IComparable GetValue(SeriesModel row)
        {
            FitModel model = FindMatchingModel(row);
            // No current fit, or no fit whose model name matches, leaves the cell empty.
            if (model == null)
            {
                return null;
            }

            var parameterValue = model.GetGlobalParameterValue(Parameter, ColumnType);
            // A null global value is not final: the report parameter is then looked up by name
            // alone, without ColumnType.
            return parameterValue ?? model.GetReportParameterValue(Parameter);
        }

        public ValueFormatType ContentType(SeriesModel row)
        {
            // Parameter values of every format are shown with three significant digits.
            return ValueFormatType.ThreeDigitsFixedPointOrScientific;
        }

        private FitModel FindMatchingModel(SeriesModel row)
        {
            // Kinetics is checked before affinity, so if both fits carry the same model name the
            // kinetics fit wins. The FitExists flag short-circuits the test, so Settings is read
            // only when a fit exists.
            if (row.FitExistsKinetics && Equals(row.CurrentFitModelKinetics.Settings.Name, ModelName))
            {
                return row.CurrentFitModelKinetics;
            }

            if (row.FitExistsAffinity && Equals(row.CurrentFitModelAffinity.Settings.Name, ModelName))
            {
                return row.CurrentFitModelAffinity;
            }

            return null;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            var otherFitModelParameterColumn = (FitModelParameterColumn)obj;

            // Parameter and ModelName must be non-null here because Equals is called on them; the
            // string comparison is ordinal.
            if (!Parameter.Equals(otherFitModelParameterColumn.Parameter)) return false;
            if (!ModelName.Equals(otherFitModelParameterColumn.ModelName)) return false;

            return ColumnType == otherFitModelParameterColumn.ColumnType;
        }

        public override int GetHashCode()
        {
            // Hashing only Parameter stays consistent with Equals, since equal columns always
            // share a Parameter; columns that differ only in model or type simply share a hash.
            return Parameter.GetHashCode();
        }
    }
}
