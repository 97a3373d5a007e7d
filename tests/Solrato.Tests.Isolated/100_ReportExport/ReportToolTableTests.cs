/*
 * Tests the report tool table, which joins a stored table entity with report table data. Row and
 * column selections made on the table are written into the entity's items. Cell text, numeric
 * checks and acceptance states are read from the report grid by row and column index. A second
 * test covers a plain report table that has no per-row acceptance states.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Xunit;
using ReportAcceptanceState = Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.AcceptanceState;

namespace Solrato.Tests.ReportExport
{
    public class ReportToolTableTests
    {
        [Fact]
        public void Selection_WritesThroughToStoredTable_AndCellsComeFromReportData()
        {
            // Both rows start unselected and both columns start selected. Column ids pair a group
            // and a name around ';', and the second column has an empty group.
            var entity = new TableEntity
            {
                Id = "Results",
                Name = "Results",
                Rows = new[] { new SelectableItemEntity { Id = "r1" }, new SelectableItemEntity { Id = "r2" } },
                Columns = new[] { new SelectableItemEntity { Id = "Fit;ka", Selected = true }, new SelectableItemEntity { Id = ";Comment", Selected = true } },
            };
            // The grid columns are added in the same order as the entity's columns. Index 0 is the
            // numeric "Fit ka" column formatted with no decimals, and index 1 is the text comment.
            var data = new ReportTableKineticsAffinity("Results");
            data.Grid.AddColumns(
                new ReportTableColumn(ReportTableColumnType.Number, ReportNumberFormat.NoDecimals, "Fit", "ka"),
                new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "Comment"));
            data.Grid.AddRow(Row("r1", 41.6, "ok"));
            data.Grid.AddRow(Row("r2", 7.2, "high chi2"));
            // Acceptance states are added in row order: row 0 accepted, row 1 rejected.
            data.AcceptanceStates.Add(ReportAcceptanceState.Accepted);
            data.AcceptanceStates.Add(ReportAcceptanceState.Rejected);

            var table = new ReportToolTable(entity, data);
            // Neither entity row is marked selected, so no row counts as selected yet.
            Assert.False(table.AnyRowSelected());

            // Selecting row 1 and deselecting column 1 on the table change the entity's items
            // directly, as the next two assertions check.
            table.SelecteRow(1, true);
            table.SelectColumn(1, false);

            Assert.True(entity.Rows[1].Selected);
            Assert.False(entity.Columns[1].Selected);
            Assert.True(table.AnyRowSelected());
            // Only the first column is still selected. Its name is reported as group and name
            // joined by a space, and the empty-group comment column is not listed.
            Assert.Equal(new[] { "Fit ka" }, table.SelectedColumnNames());
            // 41.6 in a no-decimals column is rounded to "42".
            Assert.Equal("42", table.FormattedValue(0, 0));
            Assert.True(table.IsCellNumeric(0, 0));
            Assert.Equal("high chi2", table.FormattedValue(1, 1));
            Assert.False(table.IsCellNumeric(1, 1));
            Assert.Equal(ReportAcceptanceState.Rejected, table.AcceptanceState(1));

            // Selecting and then deselecting all rows moves the row selection state to All and
            // then to None.
            table.SelectAllRows();
            Assert.Equal(SelectionState.All, table.Rows.CurrentSelectionState());
            table.DeselectAllRows();
            Assert.Equal(SelectionState.None, table.Rows.CurrentSelectionState());
        }

        [Fact]
        public void AcceptanceState_OfTableWithoutRowStates_IsUndecided()
        {
            var entity = new TableEntity { Name = "Plain", Rows = new[] { new SelectableItemEntity() }, Columns = new[] { new SelectableItemEntity() } };
            // A plain `ReportTable` has no acceptance state list, unlike the kinetics/affinity
            // table above.
            var data = new ReportTable("Plain");
            data.Grid.AddColumn(new ReportTableColumn(ReportTableColumnType.String, ReportNumberFormat.NotANumber, "Name"));
            var row = new ReportTableRow { Id = "r1" };
            row.AddCell(new ReportTableCellValueText("A"));
            data.Grid.AddRow(row);

            // For such a table, row 0 is expected to report Undecided.
            Assert.Equal(ReportAcceptanceState.Undecided, new ReportToolTable(entity, data).AcceptanceState(0));
        }

        /// <summary>
        /// Builds a row whose cells follow the first test's column order: a double value, then
        /// comment text.
        /// </summary>
        private static ReportTableRow Row(string id, double value, string comment)
        {
            var row = new ReportTableRow { Id = id };
            row.AddCell(new ReportTableCellValueDouble(value));
            row.AddCell(new ReportTableCellValueText(comment));
            return row;
        }
    }
}
