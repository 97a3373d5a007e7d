using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    /// <summary>
    /// Curves and axes of the run chart, and its autoscale: whole-curve bounds when the curves are
    /// set, incremental growth while a cycle runs. All curves go to the left axis.
    /// </summary>
    public class RunChartModel
    {
        private const double XAxisIncrementStep = 60;
        private const double YAxisMinExtent = 10;
        private const double AxisIncrementFactor = 0.1;

        private readonly AxisMappingModel _axisMapping = new AxisMappingModel(false);
        private readonly OnlineAutoScale _autoScale = new OnlineAutoScale(XAxisIncrementStep, YAxisMinExtent, AxisIncrementFactor);
        private readonly List<CurveModel> _leftCurves = new List<CurveModel>();

        public IEnumerable<CurveModel> LeftCurves => _leftCurves;
        public AxisModel LeftAxis => _axisMapping.LeftAxis;
        public AxisModel XAxis => _axisMapping.XAxis;

        public void UpdateCurves(IEnumerable<CurveModel> curves)
        {
            _axisMapping.Clear();
            _leftCurves.Clear();
            foreach (var curve in curves)
            {
                if (_axisMapping.MapCurveToAxis(curve) == YAxisMapping.Left)
                {
                    _leftCurves.Add(curve);
                }
            }
            // The chart scales to the whole curves after this, so the online scale starts from
            // that scale when the curves hold data, and from the first new data otherwise.
            var hasData = _leftCurves.Any(c => c.IsValid && c.Bounds.IsValid());
            _autoScale.IsXScaleValid = hasData;
            _autoScale.IsYScaleValid = hasData;
        }

        public CurveDataBounds AutoScaleBounds(CurveDataBounds bounds)
        {
            return _autoScale.AutoScaleBounds(bounds);
        }

        public ScaleUpdate AdjustScaleAfterUpdateDuringRun(Range currentXScale, Range currentYScale, ICurveAlignment curveAlignment)
        {
            return _autoScale.ComputeIncrementalAutoScale(_leftCurves, currentXScale, currentYScale, curveAlignment);
        }

        public void PrepareForNewCycleDuringRun()
        {
            _autoScale.Reset();
        }
    }
}
