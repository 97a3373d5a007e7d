/*
 * Declares sampling settings: a resampling step and a delay time, both in milliseconds, plus the
 * default delay.
 */
namespace Solrato.Platform20.Control.MethodRun.SignalProcessing {
    public interface IDataSampling {
        uint ResampleToDeltaXMilliseconds { get; set; }

        short DelayTimeInMilliseconds { get; set; }

        short DefaultDelayTimeInMilliseconds { get; }
    }
}
