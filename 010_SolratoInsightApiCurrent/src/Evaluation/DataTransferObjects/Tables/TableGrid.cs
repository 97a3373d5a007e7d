/*
 * Holds a table's columns and rows, both starting as empty lists. Columns must come first, because
 * AddRow accepts a row only when its cell count equals the current column count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables
{
  [DataContract]
  public class TableGrid
  {
    [DataMember]
    public List<TableColumn> Columns { get; set; } = new List<TableColumn>();
    
    [DataMember]
    public List<TableRow> Rows { get; set; } = new List<TableRow>();

    public void AddColumn(TableColumn column)
    {
      if (column == null)
      {
        throw new ArgumentNullException("column");
      }

      this.Columns.Add(column);
    }

    public void AddColumns(IEnumerable<TableColumn> columns)
    {
      if (columns == null)
      {
        throw new ArgumentNullException("columns");
      }

      // A null element throws partway through, leaving the columns before it already added.
      foreach (var column in columns)
      {
        this.AddColumn(column);
      }
    }

    public void AddRow(TableRow row)
    {
      if (row == null)
      {
        throw new ArgumentNullException("row");
      }

      // Example: with 3 columns, a row of 2 cells throws ArgumentException. Rows added earlier are
      // not rechecked when a column is added later.
      if (row.RowCells.Count != this.Columns.Count)
      {
        throw new ArgumentException("Invalid number of columns.", "row");
      }
      this.Rows.Add(row);
    }

    public void AddRows(IEnumerable<TableRow> rows)
    {
      if (rows == null)
      {
        throw new ArgumentNullException("rows");
      }

      foreach (var row in rows)
      {
        this.AddRow(row);
      }
    }
  }
}
