/*
 * A variable editor grid cell with an editable text value and a flag that shows whether the cell
 * holds a number.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;


    public interface IVariableEditorCellViewModel : IDynamicDataGridCellViewModel
    {
        string Value { get; set; }

        bool IsNumeric { get; }
    }
}
