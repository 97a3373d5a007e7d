/*
 * Builds a read-only preview of the shown variable editor columns. The constructor wraps the
 * column descriptions in a PreviewTable with a single section, and the factory turns that table
 * into the grid rows exposed as Rows. The column collection is enumerated once, during
 * construction, so later changes to it do not reach the preview.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels.Template
{
	public sealed class VariableEditorColumnsPreviewViewModel : EvaluationMethodGroupViewModel, IPreviewTableViewModel
	{
		public IEnumerable<IPreviewDataGridRow> Rows { get; }

		public VariableEditorColumnsPreviewViewModel(
			IEnumerable<ColumnDescriptionEntity> shownColumns,
			PreviewDataGridRowsFactory previewDataGridRowsFactory)
			: base(string.Empty, string.Empty)
		{
			Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable(shownColumns));
		}

		private static PreviewTable CreateTable(IEnumerable<ColumnDescriptionEntity> shownColumns)
		{
			return new PreviewTable(string.Empty, CreateSection(shownColumns));
		}

		private static PreviewSection CreateSection(IEnumerable<ColumnDescriptionEntity> shownColumns)
		{
			var section = new PreviewSection("Shown columns");
			foreach (var column in shownColumns)
			{
				// A missing major heading becomes an empty string, while the minor heading is
				// passed through unchanged.
				section.Add(new PreviewRow(column.MajorHeading ?? string.Empty, column.MinorHeading));
			}
			return section;
		}

		bool IPreviewTableViewModel.IsIncluded => IsIncluded;
	}
}
