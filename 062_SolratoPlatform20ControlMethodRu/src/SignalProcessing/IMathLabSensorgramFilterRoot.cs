/*
 * Declares a filter root holding a delay with a default, taking named float configuration
 * parameters, and creating per-curve filter objects.
 */
namespace Solrato.Platform20.Control.MethodRun.SignalProcessing {
    using System.Collections.Generic;

    public interface IMathLabSensorgramFilterRoot {
        short DefaultDelay { get; }

        short Delay { get; set; }

        void SetConfigParameters(Dictionary<string, float> parameters);

        IMathLabSensorgramFilterCurve CreateMathLabSensorgramFilterCurve();
    }
}
