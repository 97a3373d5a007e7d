/*
 * Supplies header and tooltip texts for formula columns. There is no major heading; the minor
 * heading is the name plus the unit in parentheses. The tooltip lists the formula, its variable
 * names, the calculate-inside parameter and sort order text from the injected provider. Sources
 * that are not formula columns get empty strings.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models
{
    public class FormulaPointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        private readonly IFormulaSortOrderInfoProvider _sortOrderInfoProvider;

        public FormulaPointSourceDisplayNames(IFormulaSortOrderInfoProvider sortOrderInfoProvider)
        {
            _sortOrderInfoProvider = sortOrderInfoProvider;
        }

        #region ICurvePointSourceDisplayNames Members

        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            return String.Empty;
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            var formulaColumn = pointSource as FormulaPointSource;

            // Example: name "Ratio" with unit "%" gives "Ratio (%)"; with an empty unit it gives
            // "Ratio".
            return formulaColumn == null
            		   ? string.Empty
            		   : formulaColumn.Name + GetUnitText(formulaColumn.Unit);
        }

        private static string GetUnitText(string unit)
        {
        	return string.IsNullOrEmpty(unit) ? string.Empty : " (" + unit + ")";
        }

        public string FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            var formulaColumn = pointSource as FormulaPointSource;
            return	formulaColumn == null
			            ? string.Empty
						: FormulaToolTip(formulaColumn);
        }

        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            // The major heading is always empty here, so the result starts with a space, e.g. "
            // Ratio (%)".
            return FindMajorColumnHeading(pointSource) + " " + FindMinorColumnHeading(pointSource);
        }

        #endregion

        /// <summary>
        /// Example: formula "a/b" with variable names a and b, UseAllCurves true and no sort
        /// entries gives "Formula: a/b", "a" and "b" on their own lines, followed by the provider's
        /// text for an empty list.
        /// </summary>
        private string FormulaToolTip(FormulaPointSource formulaColumn)
        {
        	var toolTip = "Formula: " + formulaColumn.Formula + "\n";

            toolTip = formulaColumn.FormulaVariableNames.Aggregate(toolTip,
               (current, formulaVariableName) => current + (formulaVariableName + "\n"));

            if (!formulaColumn.UseAllCurves)
            {
                toolTip = toolTip + (formulaColumn.GetCalculateInsideParameterName() + "\n");
            }
			
            // The heading line is added only when sort entries exist, but the provider is called
            // either way.
            if (formulaColumn.SorterOrder.SortOrder.Count > 0)
            {
            	toolTip += "Based on sorting:\n";
            }

        	toolTip += _sortOrderInfoProvider.GetSortOrderInfo(formulaColumn.SorterOrder.SortOrder);

            return toolTip;
        }
    }
}
