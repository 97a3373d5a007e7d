/*
 * Describes what is planned for one vial: solution, concentration unit, optional values each with
 * a Used flag, extra variables and a channel flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.PositioningEntity
{
   /// <summary>
   /// The KnownType entry lets an EmptyPositioningVial survive a round trip where a PositioningVial
   /// is declared.
   /// </summary>
   [DataContract]
   [KnownType(typeof(EmptyPositioningVial))]
   public class PositioningVial
   {
      [DataMember]
      public PositionRowType PositionRowType { get; set; }

      [DataMember]
      public string Solution { get; set; }
      
      [DataMember]
      public ConcentrationUnit ConcentrationUnit { get; set; }

      [DataMember]
      public PositioningValue<double?> Concentration { get; set; }

      [DataMember]
      public PositioningValue<double?> MolecularWeight { get; set; }
      
      [DataMember]
      public PositioningValue<double?> Dilution { get; set; }

      [DataMember]
      public IEnumerable<PositioningVialVariable> Variables { get; set; }

      [DataMember]
      public bool IsChannelUsed { get; set; }
   }

   /// <summary>
   /// Adds no members, so it differs from its base only by its type.
   /// </summary>
   [DataContract]
   public class EmptyPositioningVial : PositioningVial
   {
      
   }
}
