using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
    /// <summary>
    /// Root row of the cycle run list, holding the per-channel command data and the cycle instances
    /// that point back to this row. DataContractSerializer does not run constructors, so either
    /// list can be null after reading a file that omits it.
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {

        /// <summary>
        /// This is the structure that contains infromation so that the line in the Cycle Run List can show the correct instrument positions per channel.
        /// </summary>
        [DataMember]        
        public List<CommandCycleData> CommandCycleDataList { get; set; }

        /// <summary>
        /// Each CycleInstance refers back to its CycleDataRow, so the graph is cyclic. Reading it
        /// relies on the serializer settings used at the call site to preserve object references.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }

    }
}
