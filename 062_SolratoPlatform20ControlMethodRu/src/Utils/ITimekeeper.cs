/*
 * Declares a stopwatch-like timer that reports elapsed milliseconds and running state, with start,
 * restart, stop and reset.
 */
namespace Solrato.Platform20.Control.MethodRun.Utils {
    public interface ITimekeeper {
        long ElapsedMilliseconds { get; }

        bool IsRunning { get; }

        void Start();

        void Restart();

        void Stop();

        void Reset();
    }
}
