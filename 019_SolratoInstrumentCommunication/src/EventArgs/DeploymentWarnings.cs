/*
 * Deployment warning kinds, numbered from 1, so the zero value matches none.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
    public enum DeploymentWarnings
    {
        UnsupportedInstrumentType=1,
        FirmwareDowngrade=2,
        UnsupportedProduct=3,
        UnsupportedFirmwareType=4,
        SimulatorMismatch=5
    }
}
