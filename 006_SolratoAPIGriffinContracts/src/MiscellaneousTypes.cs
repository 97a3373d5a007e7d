/*
 * Defines the data contracts carried by the maintenance service: instrument details, operation
 * outcomes, report definitions and tool reports. A tool report's data is a tree of named folders
 * holding typed values.
 */
namespace Solrato.API.Griffin.Contracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Linq;

    [DataContract]
    public class InstrumentInformation
    {
        [DataMember]
        public uint InstrumentId { get; private set; }

        [DataMember]
        public string InstrumentType { get; private set; }

        [DataMember]
        public bool IsBusy { get; private set; }

        [DataMember]
        public bool IsValid { get; private set; }

        public InstrumentInformation(uint id, string type, bool isBusy, bool isValid)
        {
            InstrumentId = id;
            InstrumentType = type;
            IsBusy = isBusy;
            IsValid = isValid;
        }

        public InstrumentInformation()
            : this(0, "", false, false)
        { }
    }

    [DataContract]
    public class OperationResult
    {
        [DataMember]
        public bool Successful { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// A default-built result means success with no message. The string overload always marks
        /// failure, so a result built with an error message reports Successful false even when that
        /// message is null.
        /// </summary>
        public OperationResult()
        {
            Successful = true;
            ErrorMessage = null;
        }

        public OperationResult(string errorMessage)
        {
            Successful = false;
            ErrorMessage = errorMessage;
        }
    }

    [DataContract]
    public class ToolReportDefinition
    {
        [DataMember]
        public string ReportDefinition { get; private set; }

        [DataMember]
        public string ReportTemplate { get; private set; }

        public ToolReportDefinition(string definition, string template)
        {
            this.ReportDefinition = definition;
            this.ReportTemplate = template;
        }

        public ToolReportDefinition()
        {
        }
    }

    [DataContract]
    public class ToolReport
    {
        [DataMember]
        public string RtfReport { get; set; }

        [DataMember]
        public List<string> RtfPages { get; private set; }

        [DataMember]
        public ReportDataFolder ReportData { get; set; }

        /// <summary>
        /// RtfPages has a private setter, so outside this constructor the list can be changed in
        /// place but not replaced.
        /// </summary>
        public ToolReport(string rtfReport, IEnumerable<string> rtfPages, ReportDataFolder reportData)
        {
            RtfReport = rtfReport;
            // A null page sequence stays null rather than becoming an empty list, so readers must
            // check RtfPages for null. Otherwise the sequence is copied into a new list.
            RtfPages = rtfPages == null ? null : rtfPages.ToList();
            ReportData = reportData;
        }
    }

    public enum ReportDataValueType
    {
        Double,
        Boolean,
        String
    }

    [DataContract]
    public class ReportDataValue
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// ValueType records whether Value is meant to hold a double, a boolean or a string.
        /// </summary>
        [DataMember]
        public object Value { get; set; }

        [DataMember]
        public ReportDataValueType ValueType { get; set; }
    }

    [DataContract]
    public class ReportDataFolder
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<ReportDataFolder> Folders { get; private set; }

        [DataMember]
        public List<ReportDataValue> Values { get; private set; }

        /// <summary>
        /// Both lists start empty rather than null, so folders and values can be added at once.
        /// Nesting folders in Folders builds the report data tree to any depth.
        /// </summary>
        public ReportDataFolder()
        {
            Folders = new List<ReportDataFolder>();
            Values = new List<ReportDataValue>();
        }
    }
}
