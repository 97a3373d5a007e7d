using System;

namespace Solrato.InstrumentCommunication.Communication
{
    /// <summary>
    /// Interface for communication with a device. Implementations must handle packet transfer and
    /// constructing, destructing packets int/from messages.
    /// </summary>
    internal interface IInstrumentIO
    {
        /// <summary>
        /// Send the whole packet and wait until it has all been sent. 
        /// </summary>
        /// <exception cref="InstrumentCommunicationException">When communicating to the user.</exception>
        void Send(PacketBuffer packet);

        /// <exception cref="InstrumentCommunicationException">When communicating to the user.</exception>
        void Receive(ReceivePacketBuffer packetBuffer);

        /// <summary>
        /// Returns false and passes out the exception instead of throwing, for loops that must not
        /// stop on failure.
        /// </summary>
        bool TryReceive(ReceivePacketBuffer packetBuffer, out Exception failureException);
        bool ReceiveConnectReply(ReceivePacketBuffer packetBuffer);
        /// <summary>
        /// Returns false on failure or timeout instead of throwing.
        /// </summary>
        bool TryConnect(InstrumentAddress address, int timeoutMillis);
        void ReSynchronize();
        void Close();
        int SendTimeout { get; set; }
        int ReceiveTimeout { get; set; }
        /// <summary>
        /// Upper limit on packets sent but not yet acknowledged. The
        /// MaxPendingPacketsMustBeAnEvenTwoBase exit code suggests it must be a power of two.
        /// </summary>
        byte MaxPendingAckPackets { get; }
        int GetConnectReplyTimeout();
        int GetDefaultReceiveTimeout();
        int GetConnectSendTimeout();
        int GetDefaultSendTimeout();
        int SendPollInterval { get; } 
        /// <summary>
        /// Clears the send state, for example after a resynchronization.
        /// </summary>
        void ResetSend();
    }
}
