/*
 * Records, as a serializable pair, whether a given channel number is in use.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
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
