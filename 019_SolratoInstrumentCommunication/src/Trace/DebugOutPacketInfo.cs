/*
 * Immutable pair of a link id and the command text sent under it.
 */
namespace Solrato.InstrumentCommunication.Trace
{
    public class DebugOutPacketInfo
    {
        public DebugOutPacketInfo(int linkId, string command)
        {
            LinkId = linkId;
            Command = command;
        }

        public int LinkId { get; }

        public string Command { get; }
    }
}
