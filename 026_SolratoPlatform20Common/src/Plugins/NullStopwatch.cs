/*
 * A do-nothing stopwatch: elapsed time is always zero, Reset does nothing, and only the IsRunning
 * flag follows the Start, Restart and Stop calls.
 */
namespace Solrato.Platform20.Common.Plugins 
{
    public class NullStopwatch : IStopwatch
    {
        public long ElapsedMilliseconds => 0L;
        public bool IsRunning { get; private set; }

        public void Reset() { }
        public void Restart() => IsRunning = true;
        public void Start() => IsRunning = true;
        public void Stop() => IsRunning = false;
    }
}
