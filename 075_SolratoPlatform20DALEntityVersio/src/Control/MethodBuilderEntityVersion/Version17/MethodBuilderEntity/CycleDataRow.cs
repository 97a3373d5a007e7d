/*
 * Groups the per-command cycle data with the cycle instances that use it. Both lists are null
 * unless set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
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
