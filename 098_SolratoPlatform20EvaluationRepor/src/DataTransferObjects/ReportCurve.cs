/*
 * Serializable base for a plotted curve, with derived run, sensorgram and on/off-rate curve types
 * registered as known types. Point coordinates live in double lists in memory and cross the data
 * contract only as strings built by Base64Converter from arrays of those lists. YRightValues is
 * optional and maps null to null in both directions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    [KnownType(typeof(ReportCurveRun))]
    [KnownType(typeof(ReportCurveRunSensorgram))]
    [KnownType(typeof(ReportCurveKdOnOffRate))]
    public class ReportCurve
    {
        /// <summary>
        /// X and Y lists start empty because their Base64 getters call ToArray on them and would
        /// throw on null. YRightValues and Markers stay null, and DashStyles defaults to Solid.
        /// </summary>
        public ReportCurve()
        {
            XValues = new List<double>();
            YValues = new List<double>();
            DashStyles = "Solid";
        }

        [DataMember]
        public string CurveKey { get; set; }
        
        public List<double> XValues { get; set; }

        [DataMember]
        public string XValuesBase64 { get => Base64Converter.DoubleArrayToBase64(XValues.ToArray()); set => XValues = Base64Converter.Base64ToDoubleArray(value).ToList(); }

        public List<double> YValues { get; set; }

        public List<double> YRightValues { get; set; }

        [DataMember]
        public string YValuesBase64 { get => Base64Converter.DoubleArrayToBase64(YValues.ToArray()); set => YValues = Base64Converter.Base64ToDoubleArray(value).ToList(); }

        [DataMember]
        public string YRightValuesBase64
        {
            get => YRightValues != null ? Base64Converter.DoubleArrayToBase64(YRightValues.ToArray()) : null;
            set => YRightValues = value != null ? Base64Converter.Base64ToDoubleArray(value).ToList() : null;
        }

        [DataMember]
        public string CurveColorRgb { get; set; }

        [DataMember]
        public string DashStyles { get; set; }

        [DataMember]
        public List<string> Markers { get; set; }

        [DataMember]
        public int LegendKey { get; set; }

        [DataMember]
        public string DataLabel { get; set; }        
    }
}
