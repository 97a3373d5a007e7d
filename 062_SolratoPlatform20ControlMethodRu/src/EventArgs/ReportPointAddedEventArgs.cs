/*
 * Reports one calculated report point on a curve. The constructor copies the identity and timing
 * fields from the pending point, keeps the calculated values, and derives the response relative to
 * a baseline. ToString prints everything with invariant culture, tagged by the curve trace id.
 */
using System.Globalization;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Control.MethodRun.DataProcessing;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Report point added event args.
    /// </summary>
    public class ReportPointAddedEventArgs : CurveBaseEventArgs
    {
        /// <summary>
        /// Used only to prefix ToString output.
        /// </summary>
        private readonly string _curveTraceId;
        
        #region Edit Properties

        public string Id { get; private set; }

        public bool IsBaseline { get; private set; }

        public int Window { get; private set; }

        public float Time { get; private set; }

        /// <summary>
        /// Derived as the absolute response minus the baseline response passed to the constructor.
        /// </summary>
        public double RelativeResponse { get; private set; }

        public ReportPointLocation Location { get; private set; }
        
        public ReportPointValues CalculatedValues { get; private set; }
        
        #endregion Edit Properties

        #region Constructor(s)

        internal ReportPointAddedEventArgs(ClientDataSlot clientCurveDataSlot, PendingReportPoint rpoint,
            double baselineResponse, ReportPointLocation location, ReportPointValues values, string curveTraceId)
            : base(clientCurveDataSlot)
        {
            Id = rpoint.Id;
            IsBaseline = rpoint.IsBaseline;
            Window = rpoint.Window;
            Time = rpoint.Time;
            Location = location;
            CalculatedValues = values;
            // For example, an absolute response of 1250.5 with a baseline of 1200.0 gives a
            // RelativeResponse of 50.5.
            RelativeResponse = values.AbsoluteResponse - baselineResponse;

            _curveTraceId = curveTraceId;
        }

        #endregion Constructor(s)

        #region Create New - Debug only

        public override string ToString()
        {
            // Missing slope or deviation values print as 0 through GetValueOrDefault.
            var c = string.Format(
                CultureInfo.InvariantCulture,
                "AbsResp={0}, Slope={1}, Sd={2}, LRSd={3}",
 CalculatedValues.AbsoluteResponse, CalculatedValues.Slope.GetValueOrDefault(), CalculatedValues.StandardDeviation.GetValueOrDefault(), CalculatedValues.LinearRegressionStandardDeviation.GetValueOrDefault());
            var r = string.Format(
                CultureInfo.InvariantCulture,
                "[{0}] Id={1}, Time={2}, Baseline={3}, Window={4}, RelResp={5}, {6}",
                _curveTraceId, Id, Time, IsBaseline, Window, RelativeResponse, c);
            return r;
        }

        #endregion Create New - Debug only
    }
}
