/*
 * Describes a grid column that can be hidden and that builds the cell view model for a given table
 * row.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public interface ICellMappingColumn
    {
        bool Visible { get; }
        IDynamicDataGridCellViewModel ValueFor(ReportToolSettingTableRowViewModel row);
    }
}
