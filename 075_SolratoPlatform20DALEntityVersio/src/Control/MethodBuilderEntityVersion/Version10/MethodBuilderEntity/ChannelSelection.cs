/*
 * Serializable pairing of a channel number with a flag saying whether that channel is in use.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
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
