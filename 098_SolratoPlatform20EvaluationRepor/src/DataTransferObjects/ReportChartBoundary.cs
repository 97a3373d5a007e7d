/*
 * Describes a straight chart boundary line with colour, direction, tooltip and dash style. Its
 * position is kept as a double but serialized only through PositionBase64.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportChartBoundary
    {
        [DataMember]
        public string ColorRgb { get; set; }
        
        [DataMember]
        public bool Horizontal { get; set; }

        /// <summary>
        /// Not a data member; PositionBase64 converts it on every get and set.
        /// </summary>
        public double Position { get; set; }

        [DataMember]
        public string PositionBase64 { get => Base64Converter.DoubleToBase64(Position); set => Position = Base64Converter.Base64ToDouble(value); }

        [DataMember]
        public string Tooltip { get; set; }

        [DataMember]
        public string DashStyles { get; set; }
    }
}
