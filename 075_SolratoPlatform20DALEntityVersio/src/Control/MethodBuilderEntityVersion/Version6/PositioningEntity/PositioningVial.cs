/*
 * Serializable vial entry: a row type, a solution name, optional concentration, molecular weight
 * and dilution, and a set of named variables.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity
{
    [DataContract]
    public class PositioningVial
    {
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// These values are nullable, so null means no value was given, which is distinct from
        /// zero.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public double? Dilution { get; set; }

        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }
    }
}
