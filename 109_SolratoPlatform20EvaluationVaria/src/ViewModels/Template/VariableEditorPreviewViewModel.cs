/*
 * Builds a read-only preview of a variable editor template as a table with a single section,
 * listing each shown column as a row of its major and minor heading. The rows are created once in
 * the constructor, by passing the table from CreateTable to the rows factory.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.VariableEditor.Models.Template;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels.Template
{
    public class VariableEditorPreviewViewModel : EvaluationMethodItemViewModel, IPreviewTableViewModel
    {
        private const string NameConstant = "Variable editor";
        private VariableEditorTemplateModel Model { get; }
        public IEnumerable<IPreviewDataGridRow> Rows { get; }

        public VariableEditorPreviewViewModel(VariableEditorTemplateModel model, PreviewDataGridRowsFactory previewDataGridRowsFactory, IEvaluationMethodItemViewModelCallback callback)
            : base(NameConstant, MethodItemType.VariableEditor, callback)
        {
            Model = model;
            Rows = previewDataGridRowsFactory.CreateDataGridRows(CreateTable());
        }

        private PreviewTable CreateTable()
        {
            return new PreviewTable(NameConstant, CreateSection());
        }

        private PreviewSection CreateSection()
        {
            // With no shown columns, the section holds one placeholder row instead of being left
            // empty.
            if (!Model.ShownColumns.Any())
            {
                var onlyControlVariablesShown = new PreviewSection("Default");
                onlyControlVariablesShown.Add(new PreviewRow("Only variable columns shown"));
                
                return onlyControlVariablesShown;
            }

            var section = new PreviewSection("Shown columns");

            foreach (var showColumn in Model.ShownColumns)
            {
                // A null major heading becomes an empty string. The minor heading is passed
                // unchanged.
                section.Add(new PreviewRow(showColumn.MajorHeading ?? "", showColumn.MinorHeading));
            }

            return section;
        }
    }
}
