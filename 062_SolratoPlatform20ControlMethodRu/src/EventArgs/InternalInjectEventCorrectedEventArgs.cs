/*
 * Carries one injection event time before and after correction, so handlers can relate the two
 * values.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    internal class InternalInjectEventCorrectedEventArgs : System.EventArgs
    {
        #region Edit Properties

        public float UncorrectedTime { get; private set; }

        public float CorrectedTime { get; private set; }

        #endregion Edit Properties

        public InternalInjectEventCorrectedEventArgs(float uncorrectedTime, float correctedTime)
        {
            UncorrectedTime = uncorrectedTime;
            CorrectedTime = correctedTime;
        }
    }
}
