/*
 * Turns a curve-source template column into its caption by switching on the column's runtime type.
 * Callers such as the preview view model use that caption as a row key. The class is abstract, so
 * derived display-name providers can override ToDisplayString, which receives the slope flag that
 * callers pass.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
	public abstract class CurveSourceTemplateModelDisplayNames
	{
		public virtual string ToDisplayString(CurveSourceTemplateModel column, bool isSlope)
		{
			// The first matching case wins, and any other column type, including a null column,
			// falls through to the ArgumentException.
			switch (column)
			{
				case GeneralVariableSourceTemplateModel generalVariableColumn:
					return Common.EnumDisplayNames.ToDisplayName(generalVariableColumn.VariableType);
				case InjectVariableSourceTemplateModel injectVariableColumn:
					return new InjectionTypeAndIndexModel(injectVariableColumn.Inject.InjectionType, injectVariableColumn.Inject.Index)
						?.ToString() + " " + Common.EnumDisplayNames.ToDisplayName(injectVariableColumn.InjectVariable);
				case ReportPointSourceTemplateModel reportPointColumn:
					return reportPointColumn.ReportPointKey.Name;
				case UserDefinedVariableSourceTemplateModel userDefinedVariableColumn:
					return new InjectionTypeAndIndexModel(
						userDefinedVariableColumn.InjectionTypeAndIndex.InjectionType,
						userDefinedVariableColumn.InjectionTypeAndIndex.Index) + " " + userDefinedVariableColumn.Name;
				case FormulaSourceTemplateModel formulaColumn:
					return formulaColumn.Name;
			}
			throw new ArgumentException("Column type not supported.", nameof(column));
		}

		/// <summary>
		/// Appends " where " plus the names joined by "; " only for a non-empty list, so "a+b" with
		/// ["a=x","b=y"] gives "a+b where a=x; b=y", and a null or empty list returns the formula
		/// unchanged.
		/// </summary>
		public static string FormulaDetailString(string formula, List<string> formulaVariableNames)
		{
			StringBuilder formulaAndVariables = new StringBuilder(formula);
			if (formulaVariableNames != null && formulaVariableNames.Count > 0)
			{
				formulaAndVariables.Append(" where ");
				formulaAndVariables.Append(string.Join("; ", formulaVariableNames));
			}
			return formulaAndVariables.ToString();
		}
	}
}
