using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
   /// <summary>
   /// Value is typed as object, so each concrete type it holds must be known to the serializer.
   /// ValueType records its kind as an int.
   /// </summary>
   [DataContract]
   public class PositioningVialVariable
   {
      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public object Value { get; set; }

      /// <summary>
      /// The variable value type (int, double etc.)
      /// </summary>
      [DataMember]
      public int ValueType { get; set; }
   }
}
