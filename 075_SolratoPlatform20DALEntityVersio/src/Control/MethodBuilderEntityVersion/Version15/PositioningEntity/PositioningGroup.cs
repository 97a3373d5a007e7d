/*
 * Describes a positioning group by type, index, string id, pooling flag and direction, in
 * serializable form.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity
{
   [DataContract]
   public class PositioningGroup
   {
      [DataMember]
      public PositioningGroupType GroupType { get; set; }

      [DataMember]
      public int GroupIndex { get; set; }

      /// <summary>
      /// GroupId and GroupIndex are separate members, and nothing here keeps them consistent.
      /// </summary>
      [DataMember] public string GroupId { get; set; }

      [DataMember]
      public bool PoolingAllowed { get; set; }

      [DataMember]
      public PositioningDirection PositioningDirection { get; set; }
   }
}
