/*
 * Serializable injection marker at an X, Y point with colour and tooltip. The coordinates are kept
 * as doubles and serialized only through XBase64 and YBase64, which convert on every get and set
 * via Base64Converter.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportInjection
    {
        public double X { get; set; }

        [DataMember]
        public string XBase64 { get => Base64Converter.DoubleToBase64(X); set => X = Base64Converter.Base64ToDouble(value); }

        public double Y { get; set; }

        [DataMember]
        public string YBase64 { get => Base64Converter.DoubleToBase64(Y); set => Y = Base64Converter.Base64ToDouble(value); }

        [DataMember]
        public string ColorRgb { get; set; }

        [DataMember]
        public string Tooltip { get; set; }
    }
}
