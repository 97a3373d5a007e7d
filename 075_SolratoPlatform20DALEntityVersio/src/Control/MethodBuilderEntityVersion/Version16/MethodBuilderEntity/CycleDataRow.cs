/*
 * Groups the per-command cycle data of one row with the cycle instances that use it; CycleInstance
 * points back to a CycleDataRow, so the two types nest.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version16.MethodBuilderEntity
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
