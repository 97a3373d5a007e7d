using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    using System.Collections.Generic;

    /// <summary>
    /// A data row for one cycle.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        /// <summary>
        /// Gets or sets the command cycle data list.
        /// </summary>
        /// <value>
        /// The list of all commands, one for each command in the screen.
        /// </value>
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        /// <summary>
        /// The cycle run number / container
        /// All command in each cycle must me instances of each other.
        /// Cycle numbers is a list of instances where where this data row is used.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }
}
