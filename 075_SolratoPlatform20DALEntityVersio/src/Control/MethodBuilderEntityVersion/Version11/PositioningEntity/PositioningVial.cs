/*
 * Serializable description of a vial's contents: a row type, a solution name, concentration,
 * molecular weight and dilution each wrapped in PositioningValue, named variables and a
 * channel-used flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class PositioningVial
    {
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        [DataMember]
        public string Solution { get; set; }

        [DataMember]
        public PositioningValue<double?> Concentration { get; set; }

        [DataMember]
        public PositioningValue<double?> MolecularWeight { get; set; }

        [DataMember]
        public PositioningValue<double?> Dilution { get; set; }

        /// <summary>
        /// Declared as IEnumerable, so callers cannot add to Variables in place, and it is null
        /// when nothing has been assigned.
        /// </summary>
        [DataMember]
        public IEnumerable<PositioningVialVariable> Variables { get; set; }

        [DataMember]
        public bool IsChannelUsed { get; set; }
    }
}
