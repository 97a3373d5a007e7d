/*
 * Stores a named variable whose Value is typed object, with an integer ValueType kept alongside it
 * and never checked against it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity
{
   [DataContract]
   public class PositioningVialVariable
   {
      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public object Value { get; set; }

      [DataMember]
      public int ValueType { get; set; }
   }
}
