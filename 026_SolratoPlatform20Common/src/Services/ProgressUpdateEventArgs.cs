/*
 * Carries the value passed to ProgressService.Update to UpdateRequested handlers; the value is not
 * checked or clamped.
 */
using System;

namespace Solrato.Platform20.Common.Services
{
    public class ProgressUpdateEventArgs : EventArgs
    {
        public double Percent { get; private set; }

        public ProgressUpdateEventArgs(double percent)
        {
            Percent = percent;
        }
    }
}
