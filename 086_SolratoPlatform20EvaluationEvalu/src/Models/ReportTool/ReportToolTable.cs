using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using AcceptanceState = Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.AcceptanceState;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    /// <summary>
    /// Row and column selection of one report table; the selection lives on the stored table
    /// entity, the cells come from the report data table at the same position.
    /// </summary>
    public class ReportToolTable
    {
        private readonly ReportTable _data;
        private readonly SelectableCollection<SelectableItemModel> _columns;

        public ReportToolTable(TableEntity table, ReportTable data)
        {
            _data = data;
            Name = table.Name;
            Rows = new SelectableCollection<SelectableItemModel>(table.Rows.Select(r => new SelectableItemModel(r)));
            _columns = new SelectableCollection<SelectableItemModel>(table.Columns.Select(c => new SelectableItemModel(c)));
        }

        public string Name { get; }

        public SelectableCollection<SelectableItemModel> Rows { get; }

        public int RowCount => _data.Grid.Rows.Count;

        public int ColumnCount => _data.Grid.Columns.Count;

        public string MajorHeading(int column) => _data.Grid.Columns[column].TopHeader;

        public string MinorHeading(int column) => _data.Grid.Columns[column].Header;

        public bool IsColumnSelected(int column) => _columns[column].Selected;

        public void SelectColumn(int column, bool selected) => _columns[column].Selected = selected;

        public bool IsRowSelected(int row) => Rows[row].Selected;

        public void SelecteRow(int row, bool selected) => Rows[row].Selected = selected;

        public void SelectAllRows() => Rows.SelectAll();

        public void DeselectAllRows() => Rows.DeselectAll();

        public bool AnyRowSelected() => Rows.Any(r => r.Selected);

        public List<string> SelectedColumnNames()
        {
            return Enumerable.Range(0, ColumnCount).Where(IsColumnSelected).Select(c => $"{MajorHeading(c)} {MinorHeading(c)}".Trim()).ToList();
        }

        public bool IsCellNumeric(int row, int column) => TableCellFormatter.IsCellNumeric(_data.Grid.Rows[row].RowCells[column], _data.Grid.Columns[column]);

        public string FormattedValue(int row, int column) => TableCellFormatter.Format(_data.Grid.Rows[row].RowCells[column], _data.Grid.Columns[column]);

        /// <summary>
        /// Only kinetics/affinity tables carry row acceptance states; other rows are undecided.
        /// </summary>
        public AcceptanceState AcceptanceState(int row)
        {
            var states = (_data as ReportTableKineticsAffinity)?.AcceptanceStates;
            return states == null ? KineticsAffinityBusiness.Settings.AcceptanceState.Undecided : states[row].MapByName<AcceptanceState>();
        }
    }
}
