/*
 * One table row: an id, curve and group keys, and a cell list that starts empty. AddCell appends
 * without checks, so the cell count must match the grid's columns before the row goes to AddRow.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables
{
  [DataContract]
  public class TableRow
  {
    [DataMember]
    public string Id { get; set; }
    
    [DataMember]
    public List<TableCellValue> RowCells { get; set; } = new List<TableCellValue>();

    [DataMember]
    public string CurveKey { get; set; }

    [DataMember]
    public string GroupKey { get; set; }

    public void AddCell(TableCellValue cell)
    {
      RowCells.Add(cell);
    }
  }
}
