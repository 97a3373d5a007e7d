/*
 * Records undo actions stamped with times from one private TimeSource, in registration order, and
 * replays them newest first to return to an earlier time.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
  public sealed class Backtracker : IBacktracker
  {
    public Timestamp CurrentTime => Source.Current;

    private TimeSource Source { get; } = new TimeSource();
    private List<(Timestamp Timestamp, Action BacktrackAction)> Backtracks { get; } = new List<(Timestamp Timestamp, Action BacktrackAction)>();
    
    public void BacktrackTo(Timestamp time)
    {
      var undoCount = 0;
      // Scans backwards from the newest entry and stops at the first one older than time, so
      // entries stamped exactly at time are also undone. Afterwards only the newest undoCount
      // entries are removed.
      for (var i = 0; i < Backtracks.Count; i++)
      {
        var (timestamp, backtracking) = Backtracks[Backtracks.Count - 1 - i];
        
        if (timestamp < time)
        {
          break;
        }
        
        backtracking();

        undoCount++;
      }

      if (undoCount <= 0)
      {
        return;
      }

      Backtracks.RemoveRange(Math.Max(0, Backtracks.Count - undoCount), undoCount);
    }

    public Timestamp Register(Action backtracking)
    {
      var time = Source.GetAndAdvance();
      Backtracks.Add((time, backtracking));
      return time;
    }
  }
}
