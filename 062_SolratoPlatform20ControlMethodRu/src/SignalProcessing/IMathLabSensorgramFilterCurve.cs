namespace Solrato.Platform20.Control.MethodRun.SignalProcessing {
    using System.Collections.Generic;

    /// <summary>
    /// The filter of one curve, created by IMathLabSensorgramFilterRoot.
    /// </summary>
    public interface IMathLabSensorgramFilterCurve {
        void SetDeltaX(int deltaX);

        IList<double> FilterSensorgramData(double[] yArray, ref int[] qualityArray, int resampleDeltaX);

        IList<double> FlushLastData(ref int[] qualityArray, int resampleDeltaX);
    }
}
