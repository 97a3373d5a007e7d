/*
 * Models one table cell as a type tag plus four slots for text, integer, double and
 * double-with-symbol values. The text and integer wrappers are fixed once constructed, while the
 * double wrappers expose setters and are built through static factories that wrap a nullable
 * double in NullableDoubleBase64.
 */
using System.Runtime.Serialization;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables
{
  [DataContract]
  public class TableCellValue
  {
    [DataMember]
    public EnumData ValueType { get; set; }
    
    [DataMember]
    public TableCellValueText ValueText { get; set; }

    [DataMember]
    public TableCellValueInt ValueInt { get; set; }

    [DataMember]
    public TableCellValueDouble ValueDouble { get; set; }

    [DataMember]
    public TableCellValueDoubleWithSymbol ValueDoubleWithSymbol { get; set; }
  }

  [DataContract]
  public class TableCellValueText
  {
    [DataMember]
    public string Value { get; private set; }

    /// <summary>
    /// The private setter leaves this constructor as the only place in the type that sets the
    /// value; a null string is stored as it is.
    /// </summary>
    public TableCellValueText(string value)
    {
      Value = value;
    }
  }

  [DataContract]
  public class TableCellValueInt
  {
    [DataMember]
    public int? Value { get; private set; }

    public TableCellValueInt(int? value)
    {
      Value = value;
    }
  }

  [DataContract]
  public class TableCellValueDouble
  {
    [DataMember]
    public NullableDoubleBase64 Value { get; set; }

    /// <summary>
    /// Value is always a new wrapper, even when the input is null, so callers need not check Value
    /// itself for null.
    /// </summary>
    public static TableCellValueDouble CreateApiTableCellValueDouble(double? value)
    {
      return new TableCellValueDouble
      {
        Value = new NullableDoubleBase64(value)
      };
    }
  }

  [DataContract]
  public class TableCellValueDoubleWithSymbol
  {
    [DataMember]
    public NullableDoubleBase64 Value { get; set; }
    
    [DataMember]
    public string Symbol { get; set; }

    /// <summary>
    /// Works like the plain double factory but also stores the symbol, which is not checked for
    /// null.
    /// </summary>
    public static TableCellValueDoubleWithSymbol CreateApiTableCellValueDoubleWithSymbol(double? value, string symbol)
    {
      return new TableCellValueDoubleWithSymbol
      {
        Value = new NullableDoubleBase64(value),
        Symbol = symbol
      };
    }
  }
}
