/*
 * Leading grid column with empty headings that is always visible. It gives each row a checkbox
 * cell bound to that row's selection. Each ValueFor call creates a new cell, and each new cell
 * registers another update action on the shared ConnectedProperties.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class SelectionColumnViewModel : PropertyChangedNotifier, ICellMappingColumn
    {
        private readonly ConnectedProperties _parentSelection;

        public string MajorHeadingText { get { return ""; } }
        public string MinorHeadingTExt { get { return ""; } }
        public bool Visible { get { return true; } }

        public SelectionColumnViewModel(ConnectedProperties parentSelection)
        {
            _parentSelection = parentSelection;
        }

        IDynamicDataGridCellViewModel ICellMappingColumn.ValueFor(ReportToolSettingTableRowViewModel row)
        {
            return new RowSelectionDataGidCellViewModel(row, _parentSelection);
        }
        
    }
}
