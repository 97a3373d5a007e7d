/*
 * Serializable inject location that pairs a HotelPosition with a Bottle; neither is assigned by
 * this class.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity.Positions
{
   [DataContract]
   public class InjectPosition
   {
      [DataMember]
      public HotelPosition HotelPosition { get; set; }
      
      [DataMember]
      public Bottle Bottle { get; set; }
   }
}
