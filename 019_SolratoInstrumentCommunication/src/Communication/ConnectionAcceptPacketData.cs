/*
 * Parses and holds the instrument's reply accepting a connection. The constructor reads a
 * big-endian byte segment field by field and converts each number to host order. It reads the
 * version 2 extension only when the version says it is there; for older versions it allocates the
 * extension arrays empty instead. HostToNetworkOrder and NetworkToHostOrder swap the numeric
 * fields of an already filled struct in place.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace Solrato.InstrumentCommunication.Communication
{
    /// <summary>
    /// Connection acceptance packet
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct ConnectionAcceptPacketData
    {
        public ushort version;
        public ushort maxPendingPackets;
        public uint connectionId;
        /// <summary>
        /// Raw wire value of the state flags; the StateFlags property casts it to and from the enum
        /// without checking which bits are set.
        /// </summary>
        private uint _stateFlags;
        public uint instrumentId;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] instrumentType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] macAddress;

        // fields below are only present if version is >= 2
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] firmwareType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public ushort[] productVersion;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
        public byte[] unused;

        public StateFlags StateFlags
        {
            get { return (StateFlags) _stateFlags; }
            set { _stateFlags = (uint) value; }
        }

        /// <summary>
        /// populate structure from an array of bytes
        /// </summary>
        /// <param name="bytes">bytes that represent connection packet</param>
        public ConnectionAcceptPacketData(ArraySegment<byte> bytes)
        {
            // The stream is read-only and limited to the segment's range, so reading past Count
            // throws EndOfStreamException rather than running into the rest of the array.
            // Encoding.Unicode makes each ReadChar consume two bytes as UTF-16 little-endian.
            using (var ms = new MemoryStream(bytes.Array, bytes.Offset, bytes.Count, false))
            using (var reader = new BinaryReader(ms, Encoding.Unicode))
            {
                // BinaryReader reads little-endian, so on a little-endian host NetworkToHostOrder
                // swaps the big-endian wire value back; the casts through short and int only
                // reinterpret the bits. Example: bytes 00 02 read as 0x0200, then swap to version
                // 2.
                version = (ushort) IPAddress.NetworkToHostOrder((short) reader.ReadUInt16());
                maxPendingPackets = (ushort) IPAddress.NetworkToHostOrder((short) reader.ReadUInt16());
                connectionId = (uint) IPAddress.NetworkToHostOrder((int) reader.ReadUInt32());
                _stateFlags = (uint) IPAddress.NetworkToHostOrder((int) reader.ReadUInt32());
                instrumentId = (uint) IPAddress.NetworkToHostOrder((int) reader.ReadUInt32());

                // 32 characters of two bytes each, 64 bytes in all, read with any padding
                // characters kept.
                instrumentType = new char[32];
                for (uint i = 0; i < instrumentType.Length; i++)
                    instrumentType[i] = reader.ReadChar();

                macAddress = reader.ReadBytes(6);

                // The version 2 extension follows the MAC address: 32 characters, four big-endian
                // ushorts and 22 padding bytes.
                if (version >= 2)
                {
                    firmwareType = new char[32];
                    for (int i = 0; i < firmwareType.Length; i++)
                        firmwareType[i] = reader.ReadChar();

                    productVersion = new ushort[4];
                    for (int i = 0; i < productVersion.Length; i++)
                        productVersion[i] = (ushort)IPAddress.NetworkToHostOrder((short)reader.ReadUInt16());

                    unused = new byte[22];
                    for (int i = 0; i < unused.Length; i++)
                        unused[i] = reader.ReadByte();
                }
                else
                {
                    // Older packets lack these fields; zero-filled arrays keep them non-null, so
                    // callers can index them whatever the version.
                    firmwareType = new char[32];
                    productVersion = new ushort[4];
                    unused = new byte[22];
                }
            }
        }

        /// <summary>
        /// Swaps each multi-byte number in place; the character and byte arrays have no byte order
        /// and are left alone.
        /// </summary>
        public void HostToNetworkOrder()
        {
            version = (ushort) IPAddress.HostToNetworkOrder((short) version);
            maxPendingPackets = (ushort) IPAddress.HostToNetworkOrder((short) maxPendingPackets);
            connectionId = (uint) IPAddress.HostToNetworkOrder((int) connectionId);
            _stateFlags = (uint) IPAddress.HostToNetworkOrder((int) _stateFlags);
            instrumentId = (uint) IPAddress.HostToNetworkOrder((int) instrumentId);

            if (version >= 2)
            {
                for (int i = 0; i < productVersion.Length; i++)
                    productVersion[i] = (ushort)IPAddress.HostToNetworkOrder((short)productVersion[i]);
            }
        }

        public void NetworkToHostOrder()
        {
            version = (ushort) IPAddress.NetworkToHostOrder((short) version);
            maxPendingPackets = (ushort) IPAddress.NetworkToHostOrder((short) maxPendingPackets);
            connectionId = (uint) IPAddress.NetworkToHostOrder((int) connectionId);
            _stateFlags = (uint) IPAddress.NetworkToHostOrder((int) _stateFlags);
            instrumentId = (uint) IPAddress.NetworkToHostOrder((int) instrumentId);

            if (version >= 2)
            {
                for (int i = 0; i < productVersion.Length; i++)
                    productVersion[i] = (ushort)IPAddress.NetworkToHostOrder((short)productVersion[i]);
            }
        }
    }
}
