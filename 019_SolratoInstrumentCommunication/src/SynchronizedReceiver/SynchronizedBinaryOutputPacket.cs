/*
 * Queued packet carrying a binary output id and its bytes. On the relay thread it calls
 * HandleBinaryOutput on its destination; if the destination is already disposed, it traces the id
 * and drops the data.
 */
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    internal class SynchronizedBinaryOutputPacket : SynchronizedPacketBase
    {
        public int Id { get; }
        public byte[] Data { get; }


        public SynchronizedBinaryOutputPacket(Internal.IPacketReceiver destination, int linkId, int id, byte[] data) : base(destination, linkId)
        {
            Id = id;
            Data = data;
        }

        public override void RelayPacketToClient()
        {
            if (Destination.IsDisposed)
            {
                MyTrace.ReplyThread.WriteLine(LinkId, "Synchronized reciever disposed, drop binary output id: {0}", Id);
                return;
            }

            Destination.HandleBinaryOutput(Id, Data);
        }

        /// <summary>
        /// Only the data length is traced, not the bytes.
        /// </summary>
        public override string TraceOutput => $"BinaryOutput> Id={Id}, Data len={Data.Length}";
    }
}
