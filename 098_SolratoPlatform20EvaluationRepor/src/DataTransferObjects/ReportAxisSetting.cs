/*
 * Serializable description of one chart axis: label, unit, grid-line flags, logarithmic and
 * auto-scale flags, tick label format, and a manual range. The manual minimum and maximum are kept
 * as doubles in memory but reach the data contract only as strings produced by Base64Converter.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportAxisSetting
    {
        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public string Unit { get; set; }

        [DataMember]
        public bool IsMajorGridLinesShown { get; set; }

        [DataMember]
        public bool IsMinorGridLinesShown { get; set; }

        [DataMember]
        public bool IsLogarithmic { get; set; }

        [DataMember]
        public bool IsAutoScale { get; set; }

        [DataMember]
        public ReportAxisTickLabelFormat TickLabelFormat { get; set; }

        /// <summary>
        /// Not a data member; its getter and setter run through MinimumManualBase64 on each access,
        /// so the serialized string is never stale.
        /// </summary>
        public double MinimumManual { get; set; }

        [DataMember]
        public string MinimumManualBase64 { get => Base64Converter.DoubleToBase64(MinimumManual); set => MinimumManual = Base64Converter.Base64ToDouble(value); }

        public double MaximumManual { get; set; }

        [DataMember]
        public string MaximumManualBase64 { get => Base64Converter.DoubleToBase64(MaximumManual); set => MaximumManual = Base64Converter.Base64ToDouble(value); }
    }
}
