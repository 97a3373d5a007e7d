/*
 * The contents of one vial position: its row type, its solution, optional concentration, molecular
 * weight and dilution, and a set of named variables.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity
{
    [DataContract]
    public class PositioningVial
    {
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// These nullable doubles let a value stay unset instead of reading as zero.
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
