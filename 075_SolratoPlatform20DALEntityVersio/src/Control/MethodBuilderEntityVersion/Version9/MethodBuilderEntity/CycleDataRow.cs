using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity.CycleRunList;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    /// <summary>
    /// This class contains the data belonging to an instance of a step of type Cycle in a method.
    /// I.e one cycle step in a method generates one CycleDataRow
    /// </summary>
    [DataContract]
    public class CycleDataRow
    {
        /// <summary>
        /// A list of model entities each describing one command instance in the cycle and its channel specific properties.
        /// </summary>
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }
        /// <summary>
        /// A collection of all platform instances of the cycle step that have this cycle contents
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }
}
