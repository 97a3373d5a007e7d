/*
 * Records, for one channel number, whether the method uses it; Method keeps a list of these.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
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
