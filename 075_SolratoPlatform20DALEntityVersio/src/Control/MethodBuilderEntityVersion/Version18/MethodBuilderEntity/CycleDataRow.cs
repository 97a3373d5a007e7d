/*
 * Groups a row's command cycle data with its cycle instances; each CycleInstance in turn points
 * back to a CycleDataRow.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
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
