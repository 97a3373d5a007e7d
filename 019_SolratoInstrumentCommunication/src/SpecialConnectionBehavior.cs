/*
 * Bit flags that alter connection behavior; DisableReconnect is bit 0 and None is zero.
 */
using System;

namespace Solrato.InstrumentCommunication
{
    [Flags]
    public enum SpecialConnectionBehavior
    {
        None = 0,
        DisableReconnect = 1
    }
}
