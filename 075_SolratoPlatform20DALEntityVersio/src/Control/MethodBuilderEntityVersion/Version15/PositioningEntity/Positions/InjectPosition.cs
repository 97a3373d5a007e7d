/*
 * Describes an inject source as a hotel position and a bottle; nothing here requires either to be
 * set.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity.Positions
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
