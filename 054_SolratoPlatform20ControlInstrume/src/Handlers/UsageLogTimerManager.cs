/*
 * Keeps named stopwatches, with names matched case-insensitively. Starting a timer creates it from
 * the factory on first use, then restarts it. Stopping returns the elapsed time in whole seconds.
 * Each method locks on this object around its use of the dictionary.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.Utils;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
  internal class UsageLogTimerManager
  {
    private ITimekeeperFactory _timekeeperFactory;
    private Dictionary<string, ITimekeeper> _timers = new Dictionary<string, ITimekeeper>(System.StringComparer.OrdinalIgnoreCase);

    public UsageLogTimerManager(ITimekeeperFactory timekeeperFactory)
    {
      _timekeeperFactory = timekeeperFactory;
    }

    public void StartTimer(string name)
    {
      lock (this)
      {
        if (!_timers.TryGetValue(name, out ITimekeeper timer))
        {
          timer = _timekeeperFactory.Create();
          _timers[name] = timer;
        }
        timer.Restart();
      }
    }

    public int StopTimerAndGetMeasuredTime(string name)
    {
      lock (this)
      {
        if (_timers.TryGetValue(name, out ITimekeeper timer))
        {
          // Entries are created only by StartTimer, so a stopped timer here means it was already
          // stopped; a second stop returns 0, not the earlier time.
          if (!timer.IsRunning) // Was never started
          {
            return 0;
          }

          // Worked values: 500 ms gives 999 / 1000 = 0, 501 ms gives 1, 1500 ms gives 1 and 1501
          // ms gives 2.
          timer.Stop();
          // 0.5 seconds or more is rounded up to a second
          return (int)((timer.ElapsedMilliseconds + 499) / 1000);
        }
        // An unknown name returns 0 and creates no entry.
        return 0;
      }
    }
  }

}
