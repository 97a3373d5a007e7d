/*
 * Serializable row pairing a list of command cycle data with its cycle instances.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    [DataContract]
    public class CycleDataRow
    {
        [DataMember]
        public List<CommandCycleData> CommandCycleDataList { get; set; }
        
        [DataMember]
        public List<CycleInstance> CycleInstances { get; set; }
    }
}
