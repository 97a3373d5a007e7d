/*
 * A report tool table column that can be hidden and gives the grid cell for a given row.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public interface ICellMappingColumn
    {
        bool Visible { get; }
        IDynamicDataGridCellViewModel ValueFor(ReportToolSettingTableRowViewModel row);
    }
}
