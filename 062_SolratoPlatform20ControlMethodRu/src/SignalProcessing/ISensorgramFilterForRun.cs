/*
 * Extends data sampling with an enabled switch and default delta X values, and creates a per-curve
 * filter from its enabled state and trace id.
 */
namespace Solrato.Platform20.Control.MethodRun.SignalProcessing {
    internal interface ISensorgramFilterForRun : IDataSampling {
        bool Enabled { get; set; }

        uint DefaultDeltaX { get; }

        uint DefaultResampleDeltaX { get; }

        SensorgramFilterForCurve CreateSensorgramFilterForCurve(bool enabled, string traceId);
    }
}
