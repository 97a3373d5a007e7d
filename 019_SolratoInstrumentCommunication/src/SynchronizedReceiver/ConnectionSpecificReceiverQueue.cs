/*
 * A do-nothing ISynchronizedPacketReceiverQueue. Added packets are dropped, Count stays 0,
 * IsDisposed stays false and the exception handler is ignored. One shared instance is exposed
 * through Default.
 */
using System;
using System.Collections.Concurrent;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    /// <summary>
    /// A packet receiver synchronization queue that does not queue any packets
    /// </summary>
    class ConnectionSpecificReceiverQueue : ISynchronizedPacketReceiverQueue
    {
        public void Dispose()
        {
        }

        public bool IsDisposed { get; }
        public int Count { get; }

        /// <summary>
        /// The packet is discarded and never reaches its destination.
        /// </summary>
        public void AddPacket(SynchronizedPacketBase packet)
        {
        }

        public void InstallUnhandledExceptionHandler(Action<Exception> unhandledExceptionHandler)
        {
        }

        public RelayLogger RelayLogger { get; } = new RelayLogger();

        public static ISynchronizedPacketReceiverQueue Default { get; } = new ConnectionSpecificReceiverQueue();
    }
}
