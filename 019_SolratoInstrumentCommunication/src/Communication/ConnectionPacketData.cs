/*
 * Holds the client's connection request: version, option flags, connection id, the instrument id
 * to reconnect to and a timeout, each a big-endian number. The constructor parses them from a byte
 * segment into host order. The two order methods swap an already filled struct in place, for
 * sending or after receiving.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;

namespace Solrato.InstrumentCommunication.Communication
{
    /// <summary>
    /// Connection packet
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct ConnectionPacketData
    {
        /// <summary>
        /// version 1 - kontron version
        /// </summary>
        public const ushort KontronVersion = 1;

        /// <summary>
        /// version 2 - supports data pooling
        /// </summary>
        public const ushort CurrentVersion = 2;

        /// <summary>
        /// All bits are set, so byte swapping leaves this value unchanged in either direction.
        /// </summary>
        public const uint InfiniteTimeoutValue = 0xffffffff;

        /// <summary>
        /// data pooling option
        /// </summary>
        public const ushort CPD_OutputPooling = 0x0001;

        public ushort version;
        public ushort flags;
        public uint connectionId;
        public uint reconnectInstrumentId;
        public uint connectionTimeout;

        /// <summary>
        /// populate struct from an array of bytes
        /// </summary>
        /// <param name="bytes"></param>
        public ConnectionPacketData(ArraySegment<byte> bytes)
        {
            // Reads 16 bytes in field order; a segment shorter than that throws
            // EndOfStreamException, and bytes after the 16th are ignored.
            using (MemoryStream ms = new MemoryStream(bytes.Array, bytes.Offset, bytes.Count, false))
            using(BinaryReader b = new BinaryReader(ms))
            {
                version = (ushort) IPAddress.NetworkToHostOrder((short) b.ReadUInt16());
                flags = (ushort)IPAddress.NetworkToHostOrder((short)b.ReadUInt16());
                connectionId = (uint)IPAddress.NetworkToHostOrder((int)b.ReadUInt32());
                reconnectInstrumentId = (uint) IPAddress.NetworkToHostOrder((int) b.ReadUInt32());
                connectionTimeout = (uint)IPAddress.NetworkToHostOrder((int)b.ReadUInt32());
            }
        }

        /// <summary>
        /// Swaps every field, version included; with the sequential, byte-packed layout the struct
        /// then matches the 16-byte wire order.
        /// </summary>
        public void HostToNetworkOrder()
        {
            version = (ushort) IPAddress.HostToNetworkOrder((short) version);
            flags = (ushort)IPAddress.HostToNetworkOrder((short)flags);
            connectionId = (uint) IPAddress.HostToNetworkOrder((int) connectionId);
            reconnectInstrumentId = (uint) IPAddress.HostToNetworkOrder((int) reconnectInstrumentId);
            connectionTimeout = (uint)IPAddress.HostToNetworkOrder((int)connectionTimeout);
        }

        public void NetworkToHostOrder()
        {
            version = (ushort) IPAddress.NetworkToHostOrder((short) version);
            flags = (ushort)IPAddress.NetworkToHostOrder((short)flags);
            connectionId = (uint) IPAddress.NetworkToHostOrder((int) connectionId);
            reconnectInstrumentId = (uint) IPAddress.NetworkToHostOrder((int) reconnectInstrumentId);
            connectionTimeout = (uint)IPAddress.NetworkToHostOrder((int)connectionTimeout);
        }
    }
}
