/*
 * Serializable table row: an id and a list of cells, empty at start. AddCell appends without
 * checks; the cell count against columns is checked only by ReportTableGrid.AddRow.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportTableRow
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public List<ReportTableCellValue> RowCells { get; set; } = new List<ReportTableCellValue>();

        public void AddCell(ReportTableCellValue cell)
        {
            this.RowCells.Add(cell);
        }
    }
}
