/*
 * Creates a mutex with one fixed name to detect a first instance. The application version keeps
 * the mutex, while the logon version only reports whether the mutex was newly created and then
 * closes it.
 */
using System.Threading;

namespace Solrato.Platform20.Common.Processes
{
    public static class FirstInstance
    {
        private const string FirstInstanceMutexName = "SolratoFirstInstanceMutexName";

        public static Mutex CreateInstanceMutexFromAppliction()
        {
            return new Mutex(true, FirstInstanceMutexName);
        }

        public static bool CreateInstanceMutexFromLogon()
        {
            new Mutex(true, FirstInstanceMutexName, out var createdNew).Close();
            return createdNew;
        }
    }
}
