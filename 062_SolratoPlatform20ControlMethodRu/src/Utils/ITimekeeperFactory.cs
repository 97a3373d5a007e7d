/*
 * Creates ITimekeeper instances, so callers obtain timers without building them directly.
 */
namespace Solrato.Platform20.Control.MethodRun.Utils {
    public interface ITimekeeperFactory {
        ITimekeeper Create();
    }
}
