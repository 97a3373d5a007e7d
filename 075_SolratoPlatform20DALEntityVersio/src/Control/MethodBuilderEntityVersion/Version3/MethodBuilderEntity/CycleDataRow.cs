using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    /// <summary>
    /// Represents a CycleDataRow.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        /// <summary>
        /// Gets or sets the command cycle data list.
        /// </summary>
        /// <value>
        /// The command cycle data list.
        /// </value>
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        /// <summary>
        /// Gets or sets the cycle instances.
        /// </summary>
        /// <value>
        /// The cycle instances.
        /// </value>
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }
}
