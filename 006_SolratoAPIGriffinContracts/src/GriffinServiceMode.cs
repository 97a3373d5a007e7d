namespace Solrato.API.Griffin.Contracts
{
    using System;
    using System.IO.MemoryMappedFiles;
    using System.Text;
    using System.Threading;

    /// <summary>
    /// Service modes.
    /// </summary>
    public enum GriffinServiceMode
    {
        Error = 0,
        Off = 1,
        On= 2,
        Internal = 3
    }

    /// <summary>
    /// Data exchange with main Griffin process.
    /// Sends a broadcast message to start Griffin-Service-Mode in Griffin process with "smLevel"
    /// Includes mem mapp for passing parameter smLevel to Griffin process.
    /// </summary>
    public class GriffinServiceModeApi
    {
        /// <summary>
        /// Rejects Error because it has value 0, the default of the enum; only Off, On and Internal
        /// are ever written to the shared area.
        /// </summary>
        public static void SendStartServiceModeBroadcast(GriffinServiceMode level)
        {
            if (level == GriffinServiceMode.Error)
            {
                throw new ArgumentException("Invalid value", "level");
            }

            try
            {
                using (var mutex = new Mutex(false, DataAreaMutexName))
                {
                    // The mutex guards the shared data area against concurrent writers; if it is
                    // not obtained within five seconds, a TimeoutException is thrown and nothing
                    // is written.
                    bool acquired;
                    try
                    {
                        acquired = mutex.WaitOne(5000);
                    }
                    catch (AbandonedMutexException)
                    {
                        // The mutex is owned now; the data area is rewritten in full below.
                        acquired = true;
                    }

                    if (!acquired)
                    {
                        throw new TimeoutException("Wait for Mutex " + DataAreaMutexName);
                    }

                    var mmf = MemoryMappedFile.CreateOrOpen(
                        DataAreaName,
                        DataAreaSize,
                        MemoryMappedFileAccess.ReadWrite);

                    using (var accessor = mmf.CreateViewAccessor(0, DataAreaSize, MemoryMappedFileAccess.Write))
                    {
                        // The level goes over as its enum name, not its number, for example
                        // "Internal" is 8 UTF-8 bytes. This keeps the reader independent of the
                        // numeric values.
                        var bytes = Encoding.UTF8.GetBytes(level.ToString());
                        var length = bytes.Length;
                        // Layout is a 4-byte int length at offset 0, then the text from offset 4.
                        // Any name must stay within 252 bytes to fit in DataAreaSize.
                        accessor.Write(0, length);
                        accessor.WriteArray(4, bytes, 0, bytes.Length);
                        accessor.Flush();
                    }

                    mutex.ReleaseMutex();
                }

                // The event is signalled only after the data is written and the mutex released, so
                // a process woken by it can read a complete value.
                using (var startServiceMode = new EventWaitHandle(false, EventResetMode.ManualReset, EventName))
                {
                    startServiceMode.Set();

                    // A manual-reset event stays set while any handle to it is open; the pause
                    // keeps this handle alive so the other process has time to see it.
                    Thread.Sleep(500);
                }
            }
            catch (AbandonedMutexException)
            {
                // ignore this special exception. We can work with that mutex
                // and policy asks to ignore that exception:
                // https://docs.microsoft.com/en-us/dotnet/standard/threading/mutex
            }
        }

        public const string DataAreaMutexName = "Solrato.SMAccess";
        public const string DataAreaName = "Solrato.SMData";
        public const string EventName = "Solrato.SMEnabled";
        public const int DataAreaSize = 256;
    }
}
