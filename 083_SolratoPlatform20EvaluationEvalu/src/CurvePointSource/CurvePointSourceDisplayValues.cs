using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    /// <summary>
    /// Class containing methods for obtaining the displayable string value for a curve based on a given source.
    /// </summary>
    public static class CurvePointSourceDisplayValues
    {
        /// <summary>
        /// Gets a string for displaying on a table based on the curve and the source.
        /// </summary>
        /// <param name="curve">Curve from which we retrieve the value.</param>
        /// <param name="source">Source for determining which attribute of the curve to return.</param>
        /// <returns>Value for the curve based on the source and formatted as a string with "Not a control" ignored.</returns>
        public static string DataLabelDisplayValue(ICurveModel curve, ICurvePointSource source)
        {
            string value = DisplayValue(curve, source);

            if (source is InjectVariableSource injectVariable)
            {
                InjectVariableType injectVariableType = injectVariable.InjectVariable;
                // These three inject variables produce the text "Not a control" for non-control
                // curves; chart labels blank it out while table cells keep it.
                if (injectVariableType == InjectVariableType.ControlType || injectVariableType == InjectVariableType.ControlTypeA || injectVariableType == InjectVariableType.ControlTypeB)
                {
                    // Only an exact, case-sensitive match is blanked; any other text is returned
                    // unchanged.
                    return IgnoreValues(value, new[] { "Not a control" });
                }
            }

            return value;
        }

        /// <summary>
        /// Gets a string for displaying on a table based on the curve and the source.
        /// </summary>
        /// <param name="curve">Curve from which we retrieve the value.</param>
        /// <param name="source">Source for determining which attribute of the curve to return.</param>
        /// <returns>Value for the curve based on the source and formatted as a string.</returns>
        public static string TableDisplayValue(ICurveModel curve, ICurvePointSource source)
        {
            return DisplayValue(curve, source);
        }

        /// <summary>
        /// Gets a string for displaying on a table based on the curve and the source.
        /// </summary>
        /// <param name="curve">Curve from which we retrieve the value.</param>
        /// <param name="source">Source for determining which attribute of the curve to return.</param>
        /// <returns>Value for the curve based on the source and formatted as a string.</returns>
        private static string DisplayValue(ICurveModel curve, ICurvePointSource source)
        {
            // Retrieve value from ICurveModel based on the source
            var value = source.ValueFor(curve);

            return TableDisplayValueForSource(value, source);
        }

        /// <summary>
        /// Converts the value for a curve into a string.
        /// </summary>
        /// <param name="value">Value to be converted into a string.</param>
        /// <param name="source">Source for determining how to format the value.</param>
        public static string TableDisplayValueForSource(object value, ICurvePointSource source)
        {
            // empty string => return empty
            if (value is string s && string.IsNullOrEmpty(s))
            {
                // An empty string short-circuits before the inject conversion and formatter, so a
                // blank value is never passed to them.
                return "";
            }

            if (source is InjectVariableSource)
            {
                // The cast assumes every inject variable value is IComparable; a value that is not
                // would throw an InvalidCastException here.
                value = InjectColumnValueConverter.ConvertToColumnValue((IComparable)value);
            }

            return ValueFormatter.Format(value, source.ValueFormatType);
        }

        /// <summary>
        /// Ignores the given <paramref name="valuesToIgnore"/> from being displayed and returns an empty string instead.
        /// </summary>
        /// <param name="value">The value to be checked if it needs to be ignored.</param>
        /// <param name="valuesToIgnore">The values to be ignored.</param>
        private static string IgnoreValues(string value, IEnumerable<string> valuesToIgnore)
        {
            return valuesToIgnore.Contains(value)
                       ? string.Empty
                       : value;
        }
    }
}
