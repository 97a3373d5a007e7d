/*
 * Status states as separate bit flags that can be combined.
 */
using System;

namespace Solrato.InstrumentTerminal
{
    [Flags]
    enum StatusState
    {
        None = 0x01,
        Downloading = 0x02,
        QueueRunning = 0x04
    }
}
