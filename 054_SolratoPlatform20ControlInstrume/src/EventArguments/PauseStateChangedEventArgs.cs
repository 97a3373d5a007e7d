/*
 * Carries the new pause state to handlers of a pause-change event.
 */
using System;

namespace Solrato.Platform20.Control.InstrumentManagement.EventArguments
{
  public class PauseStateChangedEventArgs : EventArgs
  {
    public bool Paused { get; private set; }

    public PauseStateChangedEventArgs(bool paused)
    {
      Paused = paused;
    }

  }
}
