/*
 * Describes one table column: type and number format stored as EnumData, plus a top header and a
 * header text. The typed constructors convert enum values through ToEnumData, require a header and
 * accept a null top header; the parameterless constructor leaves every member unset.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables
{
  [DataContract]
  public class TableColumn
  {
    [DataMember]
    public EnumData ColumnType { get; set; }

    [DataMember]
    public EnumData NumberFormat { get; set; }

    [DataMember]
    public string TopHeader { get; set; }

    [DataMember]
    public string Header { get; set; }

    public TableColumn()
    {
    }

    public TableColumn(TableColumnType columnType, NumberFormat numberFormat, string topHeader, string header)
    {
      ColumnType = columnType.ToEnumData<TableColumnType>();
      NumberFormat = numberFormat.ToEnumData<NumberFormat>();

      TopHeader = topHeader;
      Header = header ?? throw new ArgumentNullException("header");
    }

    public TableColumn(TableColumnType columnType, NumberFormat numberFormat, string header)
      : this(columnType, numberFormat, null, header)
    {
    }
  }
}
