/*
 * Declares the column kinds of export tables and a contract for exposing an optional fixed column
 * width.
 */
namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
  internal enum ExportTableColumnType
  {
    Normal,
    RowHeader
  }

  internal interface IColumnWidthProvider
  {
    bool IsDefinedWidth { get; }
    float ColumnWidth { get; }
  }
}
