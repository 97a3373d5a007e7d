/*
 * Serializable row and column pair, used by HotelPosition as its Position member.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.Positions
{
   [DataContract]
   public class VialPosition
   {
      [DataMember]
      public int Row { get; set; }
      
      [DataMember]
      public int Column { get; set; }
   }
}
