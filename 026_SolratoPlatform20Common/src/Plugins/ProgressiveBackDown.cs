/*
 * Tracks a pause after failures that doubles with each failure up to a cap and resets on success,
 * timed by an injected IStopwatch.
 */
namespace Solrato.Platform20.Common.Plugins
{
    internal class ProgressiveBackDown : IProgressiveBackDown
    {
        private readonly IStopwatch _stopwatch;
        private readonly long _initialBackdownTimeMillis;
        private long _backdownTimeMillis;
        private readonly long _maxBackdownTimeMillis;

        /// <summary>
        /// In back-down only while the stopwatch runs and has not yet reached the current period.
        /// Once the period elapses the stopwatch keeps running, so the next failure counts as a
        /// repeat.
        /// </summary>
        public bool IsInBackDownState => _stopwatch.IsRunning && _stopwatch.ElapsedMilliseconds < _backdownTimeMillis;

        public ProgressiveBackDown(IStopwatch stopwatch, long initialBackdownTimeMillis, long maxBackdownTimeMillis)
        {
            _stopwatch = stopwatch;
            _initialBackdownTimeMillis = initialBackdownTimeMillis;
            _backdownTimeMillis = initialBackdownTimeMillis;
            _maxBackdownTimeMillis = maxBackdownTimeMillis;
        }

        public void BackDown()
        {
            if (_stopwatch.IsRunning)
            {
                // With an initial 1000 and a max of 5000, successive failures give 1000, 2000,
                // 4000, then 5000 ms, and 5000 from then on.
                _backdownTimeMillis = _backdownTimeMillis * 2;
                if (_backdownTimeMillis > _maxBackdownTimeMillis)
                {
                    _backdownTimeMillis = _maxBackdownTimeMillis;
                }
                _stopwatch.Restart();
            }
            else
            {
                _backdownTimeMillis = _initialBackdownTimeMillis;
                _stopwatch.Start();
            }
        }

        public void Success()
        {
            _stopwatch.Stop();
            _stopwatch.Reset();
            _backdownTimeMillis = _initialBackdownTimeMillis;
        }
    }
}
