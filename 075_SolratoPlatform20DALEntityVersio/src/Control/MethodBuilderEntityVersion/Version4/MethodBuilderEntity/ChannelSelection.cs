/*
 * Records whether one channel, identified by its number, is used. AssayStep keeps a list of these.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity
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
