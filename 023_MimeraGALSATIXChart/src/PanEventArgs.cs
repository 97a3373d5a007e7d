/*
 * Pan event data carrying only a settable Handled flag.
 */
using System;

namespace Mimera.GALSATIX.Chart
{
    public class PanEventArgs: EventArgs
    {
        public PanEventArgs() { }

        public bool Handled { get; set; }
    }
}
