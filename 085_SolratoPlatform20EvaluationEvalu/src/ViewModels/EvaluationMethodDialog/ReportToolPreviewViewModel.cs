/*
 * Turns a report tool method preview model into a read-only table of sections and key/value rows
 * for the evaluation method dialog. The constructor names the item from its type, then builds a
 * PreviewTable and hands it to the rows factory. Model must therefore be set before CreateTable
 * runs. A negative model version gives a placeholder table, with one blank row under a status
 * title, instead of data.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.ReportDataExport.Template;

namespace Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog
{
    public class ReportToolPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
    {
        public ReportToolMethodPreviewModel Model { get; set; }
        public IEnumerable<IPreviewDataGridRow> Rows { get; }

        public ReportToolPreviewViewModel(ReportToolMethodPreviewModel model, MethodItemType methodItemType, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback)
            : base(CreateName(methodItemType), methodItemType, callback)
        {
            // Model is assigned first because CreateTable reads it. Rows is computed only here, so
            // setting Model later does not rebuild Rows.
            Model = model;
            Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
        }

        private static string CreateName(MethodItemType methodItemType)
        {
            // Any item type other than ExportToPresentation gets the PDF name, not only a PDF
            // export type.
            return methodItemType == MethodItemType.ExportToPresentation
                ? "Export to presentation"
                : "Export to PDF";
        }

        private PreviewTable CreateTable()
        {
            // Example: version -1 gives a table titled with Name that holds one section, 'No
            // settings defined.'. Version 0 or above maps each data section to a PreviewSection
            // with one row per parameter.
            return Model.Version < 0
                ? CreateEmptyTable(GetEmptyText(Model.Version))
                : new PreviewTable(Name, Model.Data.Select(CreateSection).ToArray());
        }

        private static PreviewSection CreateSection(ReportToolMethodPreviewSectionModel model)
        {
            return new PreviewSection(model.Section, model.Parameters.Select(CreateRow).ToArray());
        }

        private static PreviewRow CreateRow(ReportToolMethodPreviewParameterModel parameter)
        {
            return new PreviewRow(parameter.Key, parameter.Value);
        }

        private PreviewTable CreateEmptyTable(string title)
        {
            // The placeholder section carries one blank key/value row rather than none.
            var rows = new PreviewRow[] {new PreviewRow(string.Empty, string.Empty)};
            return new PreviewTable(
                Name,
                new[] {new PreviewSection(title, rows)});
        }

        private static string GetEmptyText(int version)
        {
            switch (version)
            {
                case -2:
                    return "No preview available.";
                case -1:
                    return "No settings defined.";
                default:
                    // Only -1 and -2 are handled. Any other negative version throws here, and the
                    // exception escapes the constructor.
                    throw new System.ArgumentException("Invalid version.", nameof(version));
            }
        }
    }
}
