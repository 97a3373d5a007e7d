/*
 * Each Create call returns a fresh, unstarted Timekeeper with its own stopwatch.
 */
namespace Solrato.Platform20.Control.MethodRun.Utils
{
    public class TimekeeperFactory : ITimekeeperFactory
    {
        public ITimekeeper Create()
        {
            return new Timekeeper();
        }
    }
}
