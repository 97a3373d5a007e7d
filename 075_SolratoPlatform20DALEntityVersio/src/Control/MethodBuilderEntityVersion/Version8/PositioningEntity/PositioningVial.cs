using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity
{
    /// <summary>
    /// Entity representing the input and output information about what has been configured in the positioning view in the Method Builder.
    /// </summary>
    [DataContract]
    public class PositioningVial
    {
        /// <summary>
        /// Type of row
        /// </summary>
        [DataMember]
        public PositionRowType PositionRowType { get; set; }

        /// <summary>
        /// Solution name
        /// </summary>
        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// Concentration value
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// MolecularWeight value
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Dilution of solution
        /// </summary>
        [DataMember]
        public double? Dilution { get; set; }

        /// <summary>
        /// Variables attached to commands
        /// </summary>
        [DataMember] 
        public IEnumerable<PositioningVialVariable> Variables { get; set; }

        /// <summary>
        /// Determines if the channel is used on the sensor chip and should be displayed if the vial is used in a CycleRun
        /// </summary>
        [DataMember] 
        public bool IsChannelUsed { get; set; }
    }

    /// <summary>
    /// This class defines that an emtpy row should be defined, which means that it will not be linked together with data
    /// </summary>
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }

    /// <summary>
    /// Variable which will be attached to a command
    /// </summary>
    [DataContract]
    public class PositioningVialVariable
    {
        /// <summary>
        /// Name of variable

        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Value of variable
        /// </summary>
        [DataMember]
        public object Value { get; set; }
        /// <summary>
        /// Type of value
        /// </summary>
        [DataMember] 
        public int ValueType { get; set; }
    }
}
