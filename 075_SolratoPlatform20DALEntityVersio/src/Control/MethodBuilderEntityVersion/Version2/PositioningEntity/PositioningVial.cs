/*
 * Serialized description of one vial: row type, solution name, optional concentration, molecular
 * weight and dilution, and named variables.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity
{
   [DataContract] 
   public class PositioningVial
   {
       #region Properties

       [DataMember]
       public PositionRowType PositionRowType { get; set; }

       [DataMember]
       public string Solution { get; set; }

       [DataMember]
       public double? Concentration { get; set; }

       [DataMember]
       public double? MolecularWeight { get; set; }

       [DataMember]
       public double? Dilution { get; set; }

       /// <summary>
       /// Declared as IEnumerable, so any sequence type may be assigned, and callers get no Count
       /// or indexer from the property.
       /// </summary>
       [DataMember]
       public IEnumerable<PositioningVialVariable> Variables { get; set; }

       #endregion
    
   }
}
