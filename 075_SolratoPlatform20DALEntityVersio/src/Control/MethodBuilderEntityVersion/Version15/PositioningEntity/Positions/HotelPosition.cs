/*
 * Locates a vial by tray index and rack index combined with a row-and-column VialPosition, in
 * serializable form.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity.Positions
{
   [DataContract]
   public class HotelPosition
   {
      [DataMember]
      public int TrayIndex { get; set; }

      [DataMember]
      public int RackIndex { get; set; }

      [DataMember]
      public VialPosition Position { get; set; }
   }
}
