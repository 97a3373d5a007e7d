/*
 * Declares a per-curve time aligner: set the delay, feed in updates to get aligned output, and
 * call Flush for a final update.
 */
namespace Solrato.Platform20.Control.MethodRun.SignalProcessing {
    internal interface ISensorgramTimeAlignerForCurve {
        bool Enabled { get; }

        void SetDelayTime(int delayTimeMillis);

        SensorgramUpdate AddAndCalculateNewData(SensorgramUpdate newData);

        SensorgramUpdate Flush();
    }
}
