/*
 * Thrown inside the bootstrap thread to unwind Main quietly when Cancel is set or a quit is
 * requested.
 */
using System;

namespace Solrato.InstrumentCommunication.Simulator
{
    class ExitSimulatorBootStrapException : Exception
    {
    }
}
