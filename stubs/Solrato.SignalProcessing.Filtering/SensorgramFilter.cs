// Stand-in for the Solrato.SignalProcessing.Filtering library (the sensorgram smoothing and
// resampling filter built on the MATLAB runtime), which is not part of this code base. The runtime
// is a host this machine lacks, so no filter engine exists: Instance stays null and an enabled
// filter section ends in SensorgramFilterConfig's "Sensorgram filter is not initialized" error.
using System;
using System.Collections.Generic;

namespace Solrato.SignalProcessing.Filtering
{
    public sealed class SensorgramFilter
    {
        private const string NoEngine = "The sensorgram filter engine (MATLAB runtime) is not available";

        private SensorgramFilter()
        {
        }

        public static SensorgramFilter Instance { get; } = null;

        public short GetDelay() => throw new NotSupportedException(NoEngine);

        public void SetDelay(short delay) => throw new NotSupportedException(NoEngine);

        public void SetConfigParameters(Dictionary<string, float> parameters) => throw new NotSupportedException(NoEngine);
    }

    public sealed class FilterCurve : IDisposable
    {
        public FilterCurve(SensorgramFilter filter)
        {
            throw new NotSupportedException("The sensorgram filter engine (MATLAB runtime) is not available");
        }

        public int DeltaX { get; set; }

        public IList<double> FilterSensorgramData(double[] yArray, ref int[] qualityArray, bool flush, int resampleDeltaX) => throw new NotSupportedException();

        public IList<double> FlushLastData(ref int[] qualityArray, double[] xArray, int resampleDeltaX, int[] markers) => throw new NotSupportedException();

        public void Dispose()
        {
        }
    }
}
