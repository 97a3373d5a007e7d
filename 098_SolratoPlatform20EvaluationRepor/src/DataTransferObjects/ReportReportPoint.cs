/*
 * Describes one report point as a data contract: start, center and end coordinates, two optional
 * responses, and a color, label and unit. Only the string members carry DataMember, so the
 * serializer writes each double as a string from Base64Converter. On reading, the matching setter
 * converts the string back and stores it in the plain double property. The two nullable responses
 * map null to null in both directions, so a missing response stays missing after a round trip. The
 * six coordinates are written on every serialization, so an untouched point writes the string for
 * 0.0.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportReportPoint
    {
        /// <summary>
        /// Has no DataMember, so it is serialized only through AbsoluteResponseNullableBase64
        /// below.
        /// </summary>
        public double? AbsoluteResponse { get; set; }

        /// <summary>
        /// Serialized form of AbsoluteResponse. The getter returns null when there is no value and
        /// a converted string otherwise. The setter turns a null string into null instead of
        /// passing it to Base64ToDouble.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Torderix.Base64.Converter.Base64Converter.DoubleToBase64(System.Double)",
            Justification = "Serialisation only.")]
        public string AbsoluteResponseNullableBase64
        {
            get => AbsoluteResponse == null ? null : Base64Converter.DoubleToBase64(AbsoluteResponse.Value);
            set => AbsoluteResponse = value == null ? null : Base64Converter.Base64ToDouble(value);
        }

        /// <summary>
        /// Also outside the contract; RelativeResponseNullableBase64 carries it.
        /// </summary>
        public double? RelativeResponse { get; set; }

        /// <summary>
        /// Uses the same null handling as AbsoluteResponseNullableBase64, so an absent relative
        /// response is still absent after deserialization.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Torderix.Base64.Converter.Base64Converter.DoubleToBase64(System.Double)",
            Justification = "Serialisation only.")]
        public string RelativeResponseNullableBase64
        {
            get => RelativeResponse == null ? null : Base64Converter.DoubleToBase64(RelativeResponse.Value);
            set => RelativeResponse = value == null ? null : Base64Converter.Base64ToDouble(value);
        }

        /// <summary>
        /// Plain coordinate; the serializer sees only StartPointXBase64.
        /// </summary>
        public double StartPointX { get; set; }

        /// <summary>
        /// Shows the non-nullable pattern used for all six coordinates. The getter converts
        /// unconditionally, so a default 0.0 is still written. The setter passes the incoming
        /// string straight to Base64ToDouble and assigns the result.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Torderix.Base64.Converter.Base64Converter.DoubleToBase64(System.Double)",
            Justification = "Serialisation only.")]
        public string StartPointXBase64
        {
            get => Base64Converter.DoubleToBase64(StartPointX);
            set => StartPointX = Base64Converter.Base64ToDouble(value);
        }

        /// <summary>
        /// Plain coordinate, serialized through StartPointYBase64.
        /// </summary>
        public double StartPointY { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Torderix.Base64.Converter.Base64Converter.DoubleToBase64(System.Double)",
            Justification = "Serialisation only.")]
        public string StartPointYBase64
        {
            get => Base64Converter.DoubleToBase64(StartPointY);
            set => StartPointY = Base64Converter.Base64ToDouble(value);
        }

        /// <summary>
        /// The center point pair follows the same pattern as the start point.
        /// </summary>
        public double CenterPointX { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Torderix.Base64.Converter.Base64Converter.DoubleToBase64(System.Double)",
            Justification = "Serialisation only.")]
        public string CenterPointXBase64
        {
            get => Base64Converter.DoubleToBase64(CenterPointX);
            set => CenterPointX = Base64Converter.Base64ToDouble(value);
        }

        public double CenterPointY { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Torderix.Base64.Converter.Base64Converter.DoubleToBase64(System.Double)",
            Justification = "Serialisation only.")]
        public string CenterPointYBase64
        {
            get => Base64Converter.DoubleToBase64(CenterPointY);
            set => CenterPointY = Base64Converter.Base64ToDouble(value);
        }

        /// <summary>
        /// The end point pair follows the same pattern as the start point.
        /// </summary>
        public double EndPointX { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Torderix.Base64.Converter.Base64Converter.DoubleToBase64(System.Double)",
            Justification = "Serialisation only.")]
        public string EndPointXBase64
        {
            get => Base64Converter.DoubleToBase64(EndPointX);
            set => EndPointX = Base64Converter.Base64ToDouble(value);
        }

        public double EndPointY { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "Torderix.Base64.Converter.Base64Converter.DoubleToBase64(System.Double)",
            Justification = "Serialisation only.")]
        public string EndPointYBase64
        {
            get => Base64Converter.DoubleToBase64(EndPointY);
            set => EndPointY = Base64Converter.Base64ToDouble(value);
        }

        /// <summary>
        /// The color, label and unit strings are serialized as they are stored, without conversion.
        /// </summary>
        [DataMember]
        public string ColorRgb { get; set; }

        [DataMember]
        public string Label { get; set; }

        [DataMember]
        public string Unit { get; set; }
    }
}
