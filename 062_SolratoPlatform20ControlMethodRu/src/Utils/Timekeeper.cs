/*
 * Implements ITimekeeper by passing every member straight to one private Stopwatch; Restart zeroes
 * the count and keeps running, while Reset stops and zeroes it.
 */
using System.Diagnostics;

namespace Solrato.Platform20.Control.MethodRun.Utils
{
    public class Timekeeper : ITimekeeper
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public long ElapsedMilliseconds 
        {
            get { return _stopwatch.ElapsedMilliseconds; }
        }

        public bool IsRunning 
        {
            get { return _stopwatch.IsRunning; }
        }

        public void Start()
        {
            _stopwatch.Start();
        }

        public void Restart()
        {
            _stopwatch.Restart();
        }

        public void Stop()
        {
            _stopwatch.Stop();
        }

        public void Reset()
        {
            _stopwatch.Reset();
        }
    }
}
