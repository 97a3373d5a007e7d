using System;
using System.Security.Cryptography;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Creates GUIDs that sort in creation order under SQL Server's uniqueidentifier ordering
    /// (<see cref="SequentialGuidType.SequentialAtEnd"/>), so new rows append to clustered
    /// indexes instead of splitting pages.
    /// </summary>
    public static class SequentialGuidGenerator
    {
        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();
        private static readonly object Lock = new object();
        private static long _lastTicks;

        /// <summary>
        /// Returns a new GUID: 8 random bytes followed by a timestamp that increases with every
        /// call. SQL Server compares bytes 10 to 15 first and then bytes 8 and 9, so the timestamp
        /// is written most significant byte first into bytes 10 to 15 and its two lowest bytes
        /// into bytes 8 and 9.
        /// </summary>
        public static Guid NewSequentialGuid()
        {
            long ticks;
            lock (Lock)
            {
                // Strictly increasing even when the clock does not advance between calls.
                ticks = Math.Max(DateTime.UtcNow.Ticks, _lastTicks + 1);
                _lastTicks = ticks;
            }

            var bytes = new byte[16];
            Random.GetBytes(bytes, 0, 8);
            var timestamp = BitConverter.GetBytes(ticks);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(timestamp);
            }

            Buffer.BlockCopy(timestamp, 0, bytes, 10, 6);
            Buffer.BlockCopy(timestamp, 6, bytes, 8, 2);
            return new Guid(bytes);
        }
    }
}
