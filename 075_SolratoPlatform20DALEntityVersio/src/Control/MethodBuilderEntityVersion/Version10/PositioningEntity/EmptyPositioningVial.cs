/*
 * Data contract subtype of PositioningVial that adds no members of its own.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
   [DataContract]
   public class EmptyPositioningVial : PositioningVial
   {
      
   }
}
