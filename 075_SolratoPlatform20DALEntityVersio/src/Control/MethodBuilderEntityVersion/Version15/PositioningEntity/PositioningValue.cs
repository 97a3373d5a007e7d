/*
 * Pairs a value with a Used flag, so a value can be present yet marked unused.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity
{
   [DataContract]
   public class PositioningValue<T>
   {
      [DataMember]
      public bool Used { get; set; }

      [DataMember]
      public T Value { get; set; }

   }
}
