/*
 * Describes whether a process is restarted when it exits, how many restarts are allowed and how
 * many milliseconds to wait before each. Instances are built only through the two factory methods.
 */
namespace Solrato.Platform20.Common.Processes
{
    public class RestartAtExitParameters
    {
        public bool IsEnabled { get; }
        public int MaxNumberOfRetries { get; }
        public int SleepTimeBeforeRestart { get; }

        public static RestartAtExitParameters RestartDisabled()
        {
            // -1 marks both numbers as unused; ProcessWrapper reads them only while restart is
            // enabled.
            return new RestartAtExitParameters(false, -1, -1);
        }

        public static RestartAtExitParameters RestartEnabled(int maxNumberOfRetries, int sleepTimeBeforeRestart)
        {
            return new RestartAtExitParameters(true, maxNumberOfRetries, sleepTimeBeforeRestart);
        }

        private RestartAtExitParameters(bool isEnabled, int maxNumberOfRetries, int sleepTimeBeforeRestart)
        {
            IsEnabled = isEnabled;
            MaxNumberOfRetries = maxNumberOfRetries;
            SleepTimeBeforeRestart = sleepTimeBeforeRestart;
        }


    }
}
