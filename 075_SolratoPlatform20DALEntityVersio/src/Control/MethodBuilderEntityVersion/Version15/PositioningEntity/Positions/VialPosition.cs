/*
 * Holds a row and column pair as plain integers with no range checks.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity.Positions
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
