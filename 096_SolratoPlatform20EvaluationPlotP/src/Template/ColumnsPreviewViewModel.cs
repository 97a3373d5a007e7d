/*
 * Builds two preview sections from a columns template model: one row per table column and one row
 * per sort entry. Each row's label comes from ToDisplayString and its detail from ToDetailString.
 * Both helpers test the column object's runtime type in turn and fall back to an empty string.
 * Sort rows reuse the same helpers on the sort's Source and append "Descending" when the sort is
 * inverted.
 */
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Tables.Template;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Template
{
	internal class ColumnsPreviewViewModel : PropertyChangedNotifier
	{
		ColumnsTemplateModel Model { get; set; }

		public ColumnsPreviewViewModel(ColumnsTemplateModel model)
		{
			Model = model;
		}

		public PreviewSection CreateSection()
		{
			var section = new PreviewSection("Table columns");
			// Rows follow the order of Model.Columns, one per column.
			section.Add(Model.Columns.Select(column => new PreviewRow(ToDisplayString(column), ToDetailString(column))));
			return section;
		}

		public PreviewSection CreateSortingSection()
		{
			var section = new PreviewSection("Table sorting order");
			section.Add(Model.SortOrder.Select(sort => new PreviewRow(ToDisplayString(sort.Source), ToSortDetailString(sort))));
			return section;
		}

		/// <summary>
		/// The first matching type wins. Current-x-value and curve-analysis columns get fixed
		/// labels, and an unknown type or null gives an empty label.
		/// </summary>
		public static string ToDisplayString(object column)
		{
			if (column is ReportPointSourceTemplateModel reportPointColumn)
			{
				return reportPointColumn.ReportPointKey.Name;
			}
			if (column is GeneralVariableSourceTemplateModel generalVariableColumn)
			{
				return generalVariableColumn.VariableType.ToDisplayName();
			}
			if (column is InjectVariableSourceTemplateModel injectionVariableColumn)
			{
				return injectionVariableColumn.InjectVariable.ToDisplayName();
			}
			if (column is UserDefinedVariableSourceTemplateModel userDefinedVariableColumn)
			{
				return userDefinedVariableColumn.Name;
			}
			if (column is BoundaryValueSourceTemplateModel boundaryColumn)
			{
				return boundaryColumn.BoundaryColumnType.ToDisplayName();
			}
			if (column is FormulaSourceTemplateModel formulaColumn)
			{
				return formulaColumn.Name;
			}
			if (column is CurrentXValueColumnTemplateModel)
			{
				return "Current x value";
			}
			if (column is CurveAnalysisTemplateModel)
			{
				return "Current curve analysis value";
			}

			return "";
		}

		/// <summary>
		/// Inverted sorts get "Descending" appended after the column detail. For example, a report
		/// point with detail "Max" becomes "Max , Descending". With an empty detail, "Descending"
		/// stands alone and no separator is added.
		/// </summary>
		static string ToSortDetailString(SortOrderTemplateModel sort)
		{
			var sortOrderString = ToDetailString(sort.Source);
			if (sort.Inverted)
			{
				if (!string.IsNullOrEmpty(sortOrderString))
				{
					sortOrderString += " , ";
				}
				sortOrderString += "Descending";
			}
			return sortOrderString;
		}

		/// <summary>
		/// Only report point, injection and formula sources have a detail. Every other source gives
		/// an empty string, so its row shows just the label.
		/// </summary>
		public static string ToDetailString(object column)
		{
			if (column is ReportPointSourceTemplateModel reportPointColumn)
			{
				return reportPointColumn.ResponseType.ToDisplayName();
			}
			if (column is InjectVariableSourceTemplateModel injectionVariableColumn)
			{
				// Rebuilds the injection display model from the inject's type and index and uses
				// its string form.
				return new InjectionTypeAndIndexModel(injectionVariableColumn.Inject.InjectionType,
					injectionVariableColumn.Inject.Index).ToString();
			}
			if (column is FormulaSourceTemplateModel formulaColumn)
			{
				return CurveSourceTemplateModelDisplayNames.FormulaDetailString(formulaColumn.Formula, formulaColumn.FormulaVariableNames);
			}
			
			return "";
		}
	}
}
