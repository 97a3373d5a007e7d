using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.PositioningEntity
{
   /// <summary>
   /// Contains all possible solution properties relevant for the positioning.
   /// </summary>
   [DataContract]
   public class PositioningVial
   {
      /// <summary>
      /// Gets or sets the type of the vial row.
      /// </summary>
      /// <value>The type of the vial row.</value>
      [DataMember]
      public PositionRowType PositionRowType { get; set; }

      /// <summary>
      /// Solution property
      /// </summary>
      [DataMember]
      public string Solution { get; set; }

      /// <summary>
      /// Concentration property of a solution used at a specific channel.
      /// </summary>
      [DataMember]
      public PositioningValue<double?> Concentration { get; set; }

      /// <summary>
      /// Molecular weight property of a solution used at a specific channel.
      /// </summary>
      [DataMember]
      public PositioningValue<double?> MolecularWeight { get; set; }

      /// <summary>
      /// Dilution property of a solution used at a specific channel
      /// </summary>
      [DataMember]
      public PositioningValue<double?> Dilution { get; set; }

      /// <summary>
      /// When this is deserialized, the member holds whatever collection the serializer creates,
      /// not necessarily a list. Callers should enumerate it only.
      /// </summary>
      [DataMember]
      public IEnumerable<PositioningVialVariable> Variables { get; set; }

      /// <summary>
      /// Stored for each vial, separately from the step's ChannelSelections.
      /// </summary>
      [DataMember]
      public bool IsChannelUsed { get; set; }
   }
}
