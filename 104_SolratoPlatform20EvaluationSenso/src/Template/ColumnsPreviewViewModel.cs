/*
 * Builds the preview sections that describe a columns template. One section lists each column with
 * a display name and detail text. The other lists the sort order with the same name plus detail
 * text and a descending marker. Both map each source object by trying a fixed sequence of
 * template-model types, so a source of any other type yields empty strings rather than an error.
 */
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Template
{
	internal class ColumnsPreviewViewModel : PropertyChangedNotifier
	{
		public ColumnsTemplateModel Model { get; set; }

		public ColumnsPreviewViewModel(ColumnsTemplateModel model)
		{
			Model = model;
		}

		public PreviewSection CreateSection()
		{
			var section = new PreviewSection("Table columns");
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
		/// Types are tested in a fixed order and the first match wins. A subtraction-curve source
		/// always shows the same fixed text without reading its contents. Unmatched types fall
		/// through to an empty string.
		/// </summary>
		private static string ToDisplayString(object column)
		{
			var report = column as ReportPointSourceTemplateModel;
			if (report != null)
			{
				return report.ReportPointKey.Name;
			}

			var generalVariable = column as GeneralVariableSourceTemplateModel;
			if (generalVariable != null)
			{
				return EnumDisplayNames.ToDisplayName(generalVariable.VariableType);
			}

			var inject = column as InjectVariableSourceTemplateModel;
			if (inject != null)
			{
				return EnumDisplayNames.ToDisplayName(inject.InjectVariable);
			}

			var userDefined = column as UserDefinedVariableSourceTemplateModel;
			if (userDefined != null)
			{
				return userDefined.Name;
			}

			var subtraction = column as SubtractionCurvePointSourceTemplateModel;
			if (subtraction != null)
			{
				return "Subtracted curves";
			}

			var formula = column as FormulaSourceTemplateModel;
			if (formula != null)
			{
				return formula.Name;
			}

			return "";
		}

		private static string ToSortDetailString(SortOrderTemplateModel sort)
		{
			// Example: an inverted sort on a report-point source gives its response-type name
			// followed by " , Descending". An inverted sort on a user-defined variable, whose
			// detail text is empty, gives just "Descending". A sort that is not inverted keeps the
			// detail text alone.
			var text = ToDetailString(sort.Source);
			if (sort.Inverted)
			{
				if (!string.IsNullOrEmpty(text))
				{
					text += " , ";
				}
				text += "Descending";
			}

			return text;
		}

		/// <summary>
		/// Only report-point, inject-variable and formula sources have detail text.
		/// General-variable, user-defined and subtraction sources reach the final return and get an
		/// empty string.
		/// </summary>
		private static string ToDetailString(object column)
		{
			var report = column as ReportPointSourceTemplateModel;
			if (report != null)
			{
				return EnumDisplayNames.ToDisplayName(report.ResponseType);
			}

			var inject = column as InjectVariableSourceTemplateModel;
			if (inject != null)
			{
				// The injection type and index are wrapped in a new InjectionTypeAndIndexModel
				// only to reuse its ToString formatting.
				return new InjectionTypeAndIndexModel(inject.Inject.InjectionType, inject.Inject.Index).ToString();
			}

			var formula = column as FormulaSourceTemplateModel;
			if (formula != null)
			{
				return CurveSourceTemplateModelDisplayNames.FormulaDetailString(formula.Formula, formula.FormulaVariableNames);
			}

			return "";
		}
	}
}
