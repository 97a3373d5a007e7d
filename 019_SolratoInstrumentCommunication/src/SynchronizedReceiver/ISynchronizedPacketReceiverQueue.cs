/*
 * Disposable queue that takes synchronized packets, reports its count and relay logger, and
 * accepts a handler for unhandled exceptions.
 */
using System;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    internal interface ISynchronizedPacketReceiverQueue : IDisposable
    {
        int Count { get; }
        bool IsDisposed { get; }
        void AddPacket(SynchronizedPacketBase packet);
        RelayLogger RelayLogger { get; }
        void InstallUnhandledExceptionHandler(Action<Exception> unhandledExceptionHandler);
    }
}
