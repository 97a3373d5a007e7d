using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
   /// <summary>
   /// Pairs a value with a flag saying whether it applies. With double?, Used can be true while
   /// Value is null.
   /// </summary>
   [DataContract]
   public class PositioningValue<T>
   {
      /// <summary>
      /// Is the value of the vial property used ?
      /// </summary>
      [DataMember]
      public bool Used { get; set; }

      /// <summary>
      /// The value of the vial property 
      /// </summary>
      [DataMember]
      public T Value { get; set; }
   }
}
