/*
 * Pairs a channel number with whether that channel is in use, plus a flag for a change to that
 * state; the constructor leaves the flag false.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    using System.Runtime.Serialization;

    [DataContract(Name = "ChannelSelection")]
    public class ChannelSelection
    {
        public bool IsChannelUsed { get; set; }
        public int ChannelNumber { get; set; }
        public bool IsChannelUsedChanged { get; set; }

        public ChannelSelection(int channelNumber, bool isChannelUsed)
        {
            ChannelNumber = channelNumber;
            IsChannelUsed = isChannelUsed;
        }
    }
}
