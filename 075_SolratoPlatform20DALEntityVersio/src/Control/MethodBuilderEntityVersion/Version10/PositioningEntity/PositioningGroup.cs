using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
   /// <summary>
   /// Represents a group which sets the method's positioning strategy. These positioning groups contain all the information
   /// to later generate the sample rack layout.
   /// </summary>
   [DataContract]
   public class PositioningGroup
   {
      /// <summary>
      /// The type of the group (sample, negative control etc.)
      /// </summary>
      [DataMember]
      public PositioningGroupType GroupType { get; set; }

      /// <summary>
      /// The order index of the group's position in the entire sample rack layout
      /// </summary>
      [DataMember]
      public int GroupIndex { get; set; }

      /// <summary>
      /// Unique Id of the group which is used for pooling logic
      /// </summary>
      [DataMember]
      public string GroupId { get; set; }

      /// <summary>
      /// Allow the system to pool the group with another group
      /// </summary>
      [DataMember]
      public bool PoolingAllowed { get; set; }

      /// <summary>
      /// Serialized like the other members. A changed enum member name would break reading saved
      /// groups.
      /// </summary>
      [DataMember]
      public PositioningDirection PositioningDirection { get; set; }
   }
}
