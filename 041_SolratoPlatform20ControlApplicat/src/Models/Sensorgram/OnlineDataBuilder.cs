using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    /// <summary>
    /// Routes the data of a running cycle to the live builder of each curve's model, so the chart
    /// shows the curves while they are measured.
    /// </summary>
    public class OnlineDataBuilder
    {
        private readonly CurveModelProvider _curveModelProvider;
        private readonly Dictionary<Curve, OnlineCurveDataBuilder> _builders = new Dictionary<Curve, OnlineCurveDataBuilder>();

        public OnlineDataBuilder(CurveModelProvider curveModelProvider)
        {
            _curveModelProvider = curveModelProvider;
        }

        public void CreateCurve(Curve curve)
        {
            var builder = new OnlineCurveDataBuilder();
            _builders[curve] = builder;
            _curveModelProvider.GetOrCreateModel(curve).OnlineCurveDataBuilder = builder;
        }

        public void AppendCurveData(Curve curve, IReadOnlyList<float> xValues, IReadOnlyList<double> yValues, IReadOnlyList<int> dipValues)
        {
            GetBuilder(curve).AppendData(xValues, yValues, dipValues);
        }

        public void AppendInjectData(Curve curve, InjectData injectData)
        {
            GetBuilder(curve).AddInjectData(injectData);
        }

        public void AddReportPoint(Curve curve, ReportPoint reportPoint)
        {
            GetBuilder(curve).AddReportPoint(reportPoint);
        }

        /// <summary>
        /// The cycle's curves get no more data; their models keep the collected data.
        /// </summary>
        public void CycleReady()
        {
            _builders.Clear();
        }

        private OnlineCurveDataBuilder GetBuilder(Curve curve)
        {
            OnlineCurveDataBuilder builder;
            if (_builders.TryGetValue(curve, out builder))
            {
                return builder;
            }
            // Data that comes after the cycle was ready goes to the builder the model kept.
            var model = _curveModelProvider.GetOrCreateModel(curve);
            if (model.OnlineCurveDataBuilder == null)
            {
                CreateCurve(curve);
            }
            return model.OnlineCurveDataBuilder;
        }
    }
}
