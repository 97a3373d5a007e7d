/*
 * Builds read-only preview sections for a columns template, one listing each column and one
 * listing the sort order. Each row's key comes from the injected display-name helper with the
 * slope flag fixed at construction. Each row's value comes from ToDetailString, which adds detail
 * for injected-variable, report-point and formula sources and returns an empty string for all
 * other sources. A descending sort adds a suffix to its detail.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
	public class ColumnsPreviewViewModel : PropertyChangedNotifier
	{
		private readonly CurveSourceTemplateModelDisplayNames _displayNames;

		private ColumnsTemplateModel Model { get; }

		public bool IsSlope { get; }

		public ColumnsPreviewViewModel(ColumnsTemplateModel model, bool isSlope, CurveSourceTemplateModelDisplayNames displayNames)
		{
			IsSlope = isSlope;
			Model = model;
			_displayNames = displayNames;
		}

		public PreviewSection CreateSection()
		{
			PreviewSection section = new PreviewSection("Table columns", Array.Empty<PreviewRow>());

			// Cast requires every column to be a CurveSourceTemplateModel; a null column passes
			// the cast and becomes a "(None)" row.
			section.Add(Model.Columns.Cast<CurveSourceTemplateModel>().Select(c => ToPreviewRow(c, IsSlope, _displayNames)));

			return section;
		}

		public PreviewSection CreateSortingSection()
		{
			PreviewSection section = new PreviewSection("Table sorting order", Array.Empty<PreviewRow>());

			section.Add(
				Model.SortOrder.Select(
					sort =>
						new PreviewRow(_displayNames.ToDisplayString(sort.Source, IsSlope), ToSortDetailString(sort))));

			return section;
		}

		private static PreviewRow ToPreviewRow(CurveSourceTemplateModel column, bool isSlope, CurveSourceTemplateModelDisplayNames displayNames)
		{
			if (column == null)
			{
				return new PreviewRow("(None)");
			}
			return new PreviewRow(displayNames.ToDisplayString(column, isSlope), ToDetailString(column));
		}

		public static string ToPreviewText(CurveSourceTemplateModel column, bool isSlope, CurveSourceTemplateModelDisplayNames displayNames)
		{
			PreviewRow row = ToPreviewRow(column, isSlope, displayNames);
			// Joins key and value with a space, or returns the key alone when the detail is empty,
			// as it is for a general-variable column.
			return string.IsNullOrEmpty(row.Value) ? row.Key : row.Key + " " + row.Value;
		}

		public static string ToDetailString(object column)
		{
			switch (column)
			{
				case InjectVariableSourceTemplateModel injectVariableColumn:
					InjectionTypeAndIndexTemplateModel injection = injectVariableColumn.Inject;
					return new CurveInjection.InjectionTypeAndIndexModel(injection.InjectionType, injection.Index).ToString();
				case ReportPointSourceTemplateModel reportPointColumn:
					return Common.EnumDisplayNames.ToDisplayName(reportPointColumn.ResponseType);
				case FormulaSourceTemplateModel formulaColumn:
					return CurveSourceTemplateModelDisplayNames.FormulaDetailString(
						formulaColumn.Formula, formulaColumn.FormulaVariableNames);
			}
			return string.Empty;
		}

		/// <summary>
		/// An inverted sort yields "detail , Descending", or just "Descending" when the detail is
		/// empty; a non-inverted sort returns the detail unchanged.
		/// </summary>
		private static string ToSortDetailString(SortOrderTemplateModel sort)
		{
			string columnString = ToDetailString(sort.Source);
			if (!sort.Inverted)
			{
				return columnString;
			}
			if (!string.IsNullOrEmpty(columnString))
			{
				columnString += " , ";
			}
			columnString += "Descending";
			return columnString;
		}
	}
}
