/*
 * Exposes a waiting flag, start and ready events, and a call to continue.
 */
using System;

namespace Solrato.Platform20.Control.Interfaces
{
    public interface IWaitForTemperature
    {
        event EventHandler StartWaiting;
        event EventHandler ReadyWaiting;

        bool IsWaiting { get; }

        void ContinueWithUnstableTemperature();
    }
}
