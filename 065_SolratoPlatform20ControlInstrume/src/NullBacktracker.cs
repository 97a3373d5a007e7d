/*
 * Implements IBacktracker as a no-op: Register drops the action and returns timestamp 0, and
 * BacktrackTo undoes nothing.
 */
using System;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  public sealed class NullBacktracker : IBacktracker
  {
    public static NullBacktracker Singleton { get; } = new NullBacktracker();

    public Timestamp CurrentTime => new Timestamp(0);

    public void BacktrackTo(Timestamp time)
    {
    }

    public Timestamp Register(Action backtracking)
    {
      return CurrentTime;
    }
  }
}
