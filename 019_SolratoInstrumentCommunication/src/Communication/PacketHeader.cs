using System.Globalization;
using System.Net;
using System.Runtime.InteropServices;

namespace Solrato.InstrumentCommunication.Communication
{
    /// <summary>
    /// Header in front of every packet, 12 bytes as marshalled. The sender may write it in either
    /// byte order; the magic key tells which.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct PacketHeader
    {
        public const uint MagicKey = 0x01020304u;

        public uint magicKey;
        public ushort linkId;
        public PacketType type;
        public byte clientCounter;
        public byte serverCounter;
        public byte reserved;
        /// <summary>Data bytes after the header, padding not included.</summary>
        public ushort length;

        public bool IsEmpty => magicKey == 0;

        public bool IsHostByteOrder()
        {
            return magicKey == MagicKey;
        }

        public void NetworkToHostOrder()
        {
            magicKey = (uint)IPAddress.NetworkToHostOrder((int)magicKey);
            linkId = (ushort)IPAddress.NetworkToHostOrder((short)linkId);
            length = (ushort)IPAddress.NetworkToHostOrder((short)length);
        }

        public void HostToNetworkOrder()
        {
            magicKey = (uint)IPAddress.HostToNetworkOrder((int)magicKey);
            linkId = (ushort)IPAddress.HostToNetworkOrder((short)linkId);
            length = (ushort)IPAddress.HostToNetworkOrder((short)length);
        }

        public PacketHeader Clone()
        {
            return this;
        }

        public string GetDebugDump()
        {
            return string.Format(CultureInfo.InvariantCulture, "Link={0} {1} Client={2:X02} Server={3:X02} Length={4}",
                linkId, type, clientCounter, serverCounter, length);
        }
    }
}
