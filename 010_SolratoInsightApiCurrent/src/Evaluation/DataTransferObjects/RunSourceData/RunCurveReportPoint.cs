/*
 * One report point on a run curve: name, time, window, absolute and relative response, standard
 * deviation, slope and regression deviation, and a baseline flag.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveReportPoint
    {
        public string Name { get; set; }
        public DoubleBase64 Time { get; set; }
        /// <summary>
        /// Window is a non-nullable int and IsBaseline is a bool, so they read 0 and false when not
        /// set, while the response values are nullable.
        /// </summary>
        public int Window { get; set; }

        public NullableDoubleBase64 AbsoluteResponse { get; set; }
        public NullableDoubleBase64 RelativeResponse { get; set; }
        public NullableDoubleBase64 StandardDeviation { get; set; }

        public NullableDoubleBase64 Slope { get; set; }
        public NullableDoubleBase64 LinearRegressionStandardDeviation { get; set; }
        public bool IsBaseline { get; set; }
    }
}
