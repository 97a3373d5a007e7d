/*
 * Adapts System.Diagnostics.Stopwatch to IStopwatch, each member forwarding unchanged, so
 * ProgressiveBackDown times its pauses through the interface.
 */
using System.Diagnostics;

namespace Solrato.Platform20.Common.Plugins
{
    internal class MyStopwatch : IStopwatch
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public long ElapsedMilliseconds => _stopwatch.ElapsedMilliseconds;
        public bool IsRunning => _stopwatch.IsRunning;

        public void Start()
        {
            _stopwatch.Start();
        }

        public void Stop()
        {
            _stopwatch.Stop();
        }

        /// <summary>
        /// Restart zeroes the elapsed time and keeps it running; Reset zeroes it and stops.
        /// </summary>
        public void Restart()
        {
            _stopwatch.Restart();
        }

        public void Reset()
        {
            _stopwatch.Reset();
        }
    }
}
