/*
 * Serializable table column definition: a column type and number format, serialized as enum name
 * strings, plus an optional top header and a required header. The parameterized constructors
 * demand a header, while the parameterless one leaves both enums at their default and both headers
 * null.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportTableColumn
    {
        public ReportTableColumnType ColumnType { get; private set; }

        [DataMember]
        public string ColumnTypeAsString
        {
            get { return ColumnType.ToString(); }
            // Enum.TryParse with default options is case-sensitive and also accepts numeric
            // strings; a null or unknown name fails and throws ArgumentException, leaving
            // ColumnType unchanged.
            set
            {
                if (!Enum.TryParse(value, out ReportTableColumnType parsedColumnType))
                {
                    throw new ArgumentException("Not valid ColumnType enum string.");
                }

                ColumnType = parsedColumnType;
            }
        }

        public ReportNumberFormat NumberFormat { get; private set; }

        [DataMember]
        public string NumberFormatAsString
        {
            get { return NumberFormat.ToString(); }
            // Same parsing rule as ColumnTypeAsString, applied to NumberFormat.
            set
            {
                if (!Enum.TryParse(value, out ReportNumberFormat parsedNumberFormat))
                {
                    throw new ArgumentException("Not valid NumberFormat enum string.");
                }

                NumberFormat = parsedNumberFormat;
            }
        }

        [DataMember]
        public string TopHeader { get; private set; }

        [DataMember]
        public string Header { get; private set; }

        public ReportTableColumn()
        {
        }

        public ReportTableColumn(ReportTableColumnType columnType, ReportNumberFormat numberFormat, string topHeader, string header)
        {
            ColumnType = columnType;
            NumberFormat = numberFormat;
            TopHeader = topHeader;
            // Header must not be null; topHeader may be, and the three-argument constructor passes
            // null for it.
            Header = header ?? throw new ArgumentNullException(nameof(header));
        }

        public ReportTableColumn(ReportTableColumnType columnType, ReportNumberFormat numberFormat, string header)
            : this(columnType, numberFormat, null, header)
        {
        }
    }
}
