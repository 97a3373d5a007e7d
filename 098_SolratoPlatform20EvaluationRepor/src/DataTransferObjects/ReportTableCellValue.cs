/*
 * Polymorphic table cell values: an empty base class with four derived types for nullable int,
 * nullable double, nullable double with a symbol, and text, all registered as known types so a
 * list of base cells can hold any of them. Values are set through constructors; doubles are
 * serialized only as Base64Converter strings, with null mapping to null.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    [KnownType(typeof(ReportTableCellValueInt))]
    [KnownType(typeof(ReportTableCellValueDouble))]
    [KnownType(typeof(ReportTableCellValueDoubleWithSymbol))]
    [KnownType(typeof(ReportTableCellValueText))]
    public class ReportTableCellValue
    {
    }

    [DataContract]
    public class ReportTableCellValueInt : ReportTableCellValue
    {
        [DataMember]
        public int? Value { get; private set; }

        public ReportTableCellValueInt(int? value)
        {
            Value = value;
        }
    }

    [DataContract]
    public class ReportTableCellValueDouble : ReportTableCellValue
    {
        /// <summary>
        /// Private setter, yet the public setter of ValueNullableBase64 can still replace it.
        /// </summary>
        public double? Value { get; private set; }

        [DataMember]
        public string ValueNullableBase64 { get => Value == null ? null : Base64Converter.DoubleToBase64(Value.Value); set => Value = value == null ? default(double?) : Base64Converter.Base64ToDouble(value); }

        public ReportTableCellValueDouble(double? value)
        {
            Value = value;
        }
    }

    [DataContract]
    public class ReportTableCellValueDoubleWithSymbol : ReportTableCellValue
    {
        public double? Value { get; private set; }

        [DataMember]
        public string Symbol { get; set; }

        [DataMember]
        public string ValueNullableBase64 { get => Value == null ? null : Base64Converter.DoubleToBase64(Value.Value); set => Value = value == null ? default(double?) : Base64Converter.Base64ToDouble(value); }

        /// <summary>
        /// Takes a float and turns it into a double through
        /// FloatConverter.ConvertToDoubleKeepPrecision rather than a plain cast.
        /// </summary>
        public ReportTableCellValueDoubleWithSymbol(float? value, string symbol)
        {
            Value = FloatConverter.ConvertToDoubleKeepPrecision(value);
            Symbol = symbol;
        }
    }

    [DataContract]
    public class ReportTableCellValueText : ReportTableCellValue
    {
        [DataMember]
        public string Value { get; private set; }

        public ReportTableCellValueText(string value)
        {
            Value = value;
        }
    }
}
