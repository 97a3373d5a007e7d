/*
 * Data contract pairing a channel number with whether a step uses that channel; both members
 * serialize under their property names.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity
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
