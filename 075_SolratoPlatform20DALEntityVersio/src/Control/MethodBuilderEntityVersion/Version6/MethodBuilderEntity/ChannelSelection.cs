/*
 * Serializable pair of a channel number and a flag for whether that channel is used.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
    [DataContract]
    public class ChannelSelection
    {
        [DataMember]
        public bool IsChannelUsed { get; set; }

        [DataMember]
        public int ChannelNumber { get; set; }
    }
}
