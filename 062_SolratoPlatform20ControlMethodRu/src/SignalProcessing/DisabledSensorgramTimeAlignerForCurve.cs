using System;

namespace Solrato.Platform20.Control.MethodRun.SignalProcessing
{
    /// <summary>
    /// REASON: This class is simply implemented to avoid null calls due to an uncreated value object. 
    /// </summary>
    public class DisabledSensorgramTimeAlignerForCurve : ISensorgramTimeAlignerForCurve
    {
        /// <summary>
        /// Returns false so callers can check it before calling the Add and Flush methods, which
        /// always throw.
        /// </summary>
        public bool Enabled { get { return false; } }
        public void SetDelayTime(int delayTimeMillis)
        {
        }

        public SensorgramUpdate AddAndCalculateNewData(SensorgramUpdate newData)
        {
            throw new SensorgramTimeAlignerDisabledException();
        }

        public SensorgramUpdate Flush()
        {
            throw new SensorgramTimeAlignerDisabledException();
        }
    }

    public class SensorgramTimeAlignerDisabledException : Exception
    {

    }
}
